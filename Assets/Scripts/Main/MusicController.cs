/*
 * Plays the boss clip for "boss" and the main clip for any other name, restarting the audio
 * source.
 */
using UnityEngine;

public class MusicController : MonoBehaviour {

	public AudioClip mainMusic;
	public AudioClip bossMusic;

	public void PlayMusic (string name) {
		switch (name) {
		case "boss":
			audio.clip = bossMusic;
			audio.Play();
			break;
		case "main": default:
			audio.clip = mainMusic;
			audio.Play();
			break;
		}
	}

}
