/*
 * Handles the credits screen: the return button loads "Title", and clips play through the music
 * manager when one exists.
 */
using UnityEngine;

public class CreditsUIControl : MonoBehaviour 
{

	public void OnReturnBtn()
	{
		Application.LoadLevel("Title");
	}

	public void OnPlayAudio(AudioClip clip)
    {
        if (Music.MusicManager.Instance != null)
        {
            Music.MusicManager.Instance.Play(clip);
        }
    }
}
