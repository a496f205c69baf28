/*
 * Plays its AudioSource on start unless sound effects are muted, and destroys itself when playback
 * ends or muting is switched on.
 */
using UnityEngine;

public class UISound : MonoBehaviour {

	void Start () {
		
		int m = PlayerPrefs.GetInt(Property.SaveVersion() + "SOUND_SE_MUTE", 0);
		
		//SE
		if(m == 0) {
			audio.Play();
		}else{
			Destroy(gameObject);
		}
		
	}
	
	void Update () {
		//SE
		int m = PlayerPrefs.GetInt(Property.SaveVersion() + "SOUND_SE_MUTE", 0);
		if(m == 1) {
			Destroy(gameObject);
			return;
		}
		
		if (!audio.isPlaying) {
			Destroy(gameObject);
		}
	}
}
