/*
 * Looks up the object tagged AudioManager on each call and plays its button press sound.
 */
using UnityEngine;

public class SFXForwarder : MonoBehaviour {

	public void PlayButtonPress()
	{
		GameObject audio = GameObject.FindWithTag ("AudioManager");
		AudioManager audioManager = audio.GetComponent<AudioManager> ();
		audioManager.PlayButtonPress ();
	}
}
