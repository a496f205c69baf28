/*
 * One-shot sound effect that plays its clip on start unless effects are muted or sound is
 * suspended. It destroys itself once the clip's length has elapsed, or as soon as muting or
 * suspension begins.
 */
using UnityEngine;

public class Sound : MonoBehaviour {
	
	public AudioClip Source;
	float Timer;
	
	void Start () {
		int m = PlayerPrefs.GetInt(Property.SaveVersion() + "SOUND_SE_MUTE", 0);
		//SE
		if(m == 0 && Property.soundResume == 0) {
			audio.PlayOneShot(Source);
			Timer = Source.length;
		}else{
			Destroy(gameObject);
		}
	}
	
	void Update () {
		int m = PlayerPrefs.GetInt(Property.SaveVersion() + "SOUND_SE_MUTE", 0);
		//SE
		if(m == 1 || Property.soundResume == 1) {
			Destroy(gameObject);
			return;
		}
		Timer -= Time.deltaTime;
		
		if (Timer <= 0) {
			Destroy(gameObject);
		}
	}
}
