using UnityEngine;

namespace Music
{
	/// <summary>
	/// Plays the game's sound clips; the first one lives across scene loads and later copies go.
	/// </summary>
	[RequireComponent(typeof(AudioSource))]
	public class MusicManager : MonoBehaviour
	{
		public static MusicManager Instance { get; private set; }

		private AudioSource m_AudioSource;

		void Awake()
		{
			if (Instance != null && Instance != this)
			{
				Destroy(gameObject);
				return;
			}
			Instance = this;
			DontDestroyOnLoad(gameObject);
			m_AudioSource = GetComponent<AudioSource>();
		}

		public void Play(AudioClip clip)
		{
			m_AudioSource.PlayOneShot(clip);
		}
	}
}
