using UnityEngine;

/// <summary>
/// Plays the click sound once on this object's AudioSource.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioOneShotClick : MonoBehaviour
{
	public AudioClip ClickClip;

	public void PlayClickOneShot()
	{
		GetComponent<AudioSource>().PlayOneShot(ClickClip);
	}
}
