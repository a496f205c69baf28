/*
 * Shows the level from KumaLvState as a dark red label near the top centre, blanked while the main
 * camera's "Camera" animation plays.
 */
using UnityEngine;

public class KumaLv : MonoBehaviour {

	void Awake() {
	}

	void Start () {
		guiText.material.color = new Color( 0.1870f,	0.0f, 0.0f );
	}
	
	void Update () {
		if( Camera.main.animation.IsPlaying( "Camera" ) ){
			guiText.text		= string.Empty;
		} 
		else {
			guiText.pixelOffset = new Vector2( Screen.width / 2 - 108, Screen.height - 88 );

			int kumaLv = KumaLvState.getKumaLv();
			// Reduces the level below 1000 so at most three digits show; 1234 becomes 234.
			while(true){
				if( kumaLv >= 1000 ){
					kumaLv -= 1000;
				}
				else{
					break;
				}
			}
			string lvStr = string.Empty;
			// Pads single digits to two places: 7 shows "Lv07", 42 shows "Lv42", and 100 to 999
			// show unpadded.
			if( kumaLv < 10 ) lvStr = "Lv0";
			else			  lvStr = "Lv";
			guiText.text		= lvStr + kumaLv;
		}

	}
}
