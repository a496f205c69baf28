/*
 * Shows the player level from LvState as a white label at the top centre, blanked while the main
 * camera's "Camera" animation plays.
 */
using UnityEngine;

public class Lv : MonoBehaviour {

	void Start () {
		guiText.material.color = new Color( 1.0f, 1.0f, 1.0f );
	}
	
	void Update () {
		if( Camera.main.animation.IsPlaying( "Camera" ) ){
			guiText.text = string.Empty;
		} 
		else {
			guiText.pixelOffset = new Vector2( Screen.width / 2 - 108, Screen.height - 7 );
			
			int lv = LvState.getLv();
			// Keeps the level below 1000, so 1005 shows as 5.
			while(true){
				if( lv >= 1000 ){
					lv -= 1000;
				}
				else{
					break;
				}
			}
			
			string lvStr = string.Empty;
			// Pads to three digits: 5 shows "Lv005", 57 shows "Lv057".
			if(		lv < 10 )	lvStr = "Lv00";
			else if(lv < 100 )	lvStr = "Lv0";
			else 				lvStr = "Lv";
			guiText.text = lvStr + lv;
		}
	}
}
