/*
 * Draws the player point progress at the top of the screen: a bar sized by LvState.getLvPer() and
 * a "now/next" label next to it. Awake creates the bar image; each Update hides both during the
 * camera animation or lays them out for the current screen size.
 */
using UnityEngine;

public class Point : MonoBehaviour {

	GameObject	bar;

	void Awake() {
		bar		= Util.getImage( -5.0f, "lv_bar"  );
	}

	void Start () {
		guiText.material.color = new Color( 0.1870f,	0.0f, 0.0f );
	}
	
	void Update () {
		if( Camera.main.animation.IsPlaying( "Camera" ) ){
			guiText.text = string.Empty;
			// Moves the bar to -1000,-1000, off screen, during the camera animation.
			bar.gameObject.guiTexture.pixelInset = new Rect( 
					     											-1000.0f,
						     									-1000.0f,
						     									122.0f,
						     									122.0f );			
		} 
		else {
			bar.gameObject.guiTexture.pixelInset = new Rect( 
					     											Screen.width / 2 - 43,
						     									Screen.height - 32,
						     									153.0f * LvState.getLvPer(),
						     									24.0f );
			
			string now	= "" + LvState.getNowPoint();
			string next	= "" + LvState.getNextPoint();
			string str	= now + "/" + next;
			int strLen	= str.Length;


			// Shifts left by about 6 px per character to keep the text roughly right-aligned;
			// "5/10" is 4 characters and starts at centre + 14.
			int width_int	= Screen.width / 2 + 38 - strLen * 6;
			guiText.pixelOffset = new Vector2( width_int, Screen.height - 11 );

			guiText.text = str;

		}
	}
}
