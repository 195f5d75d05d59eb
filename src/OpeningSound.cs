/*
 * Plays a clip each time the object is re-enabled; the first OnEnable runs before Start caches the
 * AudioSource, so the first activation is silent.
 */
using UnityEngine;

public class OpeningSound : MonoBehaviour {

    public AudioClip _PlayAudio;
    private AudioSource _AudioSource;
	// Use this for initialization
	void Start () {
        _AudioSource = this.gameObject.GetComponent<AudioSource>();
    }
	

    void OnEnable()
    {
        if (_AudioSource != null)
        {
            _AudioSource.PlayOneShot(_PlayAudio);
        }
    }

}
