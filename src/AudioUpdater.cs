/*
 * Sets the volume of every AudioSource in audios to CommonData.gameMusic, once on Awake and again
 * on each SwitchMusic call.
 */
using UnityEngine;


public class AudioUpdater : MonoBehaviour {
	
	public AudioSource[] audios;

	// ------------------------- PUBLIC FUNCTIONS

	public void SwitchMusic() {
		
		foreach (var _audio in audios) {
			
			_audio.volume = CommonData.gameMusic;
		}	
	}

	// ------------------------- EVENTS

	private void Awake() {
		
		SwitchMusic();
	}
}
