/*
 * Plays the game's sounds by name. The clips are kept in a public array, and PlayClip plays the
 * one of that name once through the object's AudioSource. The static instance is set at start.
 */
using UnityEngine;

public class AudioBank : MonoBehaviour {

	public static AudioBank instance;
	public AudioClip[] clips;

	// Use this for initialization
	void Start () {
		instance = this;
	}

	public void PlayClip(string clipName) {
		foreach( var clip in clips )
		{
			if( clip.name == clipName )
				audio.PlayOneShot(clip);
		}
	}
}
