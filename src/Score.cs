/*
 * Draws the player's coin count as right-aligned GUIText beside a coin icon, plus a no-coin image
 * while the count is zero. Both are hidden while the main camera's "Camera" animation plays.
 * Counts above 9999 switch to a smaller font and narrower digit width, and the layout adjusts to
 * match.
 */
using UnityEngine;

public class Score : MonoBehaviour {
	private GameObject coin;
	private GameObject noCoin;
	private int offset = 0;

	private bool isFontSizeSmall = false;
	private Font normalFont;
	public Font smallFont;
	private Material normalFontMaterial;
	public Material smallFontMaterial;

	private int fontStartY = 0;
	private int fontStartX = 63;
	private int fontWidthSize = 12;



	// Use this for initialization
	void Awake () {
		//Depending on the size of the screen to make a subtle adjustment
		if (Screen.width <= 400) {
			// Screens 400 pixels wide or less pull the icon and text 20 pixels in from the
			// top-left corner and move the text's right edge from 63 to 47.
			offset = 20;
			fontStartX=47;
			fontStartY=0;
		}
		this.normalFont = this.gameObject.guiText.font;
		this.normalFontMaterial = this.gameObject.guiText.material;

		//Images in
		noCoin = Util.getImage(1.0f,Util.language() + "noCoin");
		coin=Util.getImage(-20f,"coinOne");

		//Score Font Color
		guiText.material.color = new Color(0.1f, 0.0f, 0.0f);

		fixFontSize(CoinState.get ());
	}
	// Use this for initialization
	void Start () {
	}

	private void fixFontSize(int coinCount){
		// isFontSizeSmall means the font, material and metrics are swapped only when the count
		// crosses 9999, not every frame; the colour is reapplied because the material changes.
		if (!this.isFontSizeSmall) {
			if(coinCount > 9999){
				this.isFontSizeSmall = true;
				guiText.font=smallFont;
				guiText.material = smallFontMaterial;
				guiText.material.color = new Color(0.1f, 0.0f, 0.0f);
				this.fontWidthSize = 9;
				this.fontStartY = -5;
			}
		}
		else{
			if(coinCount <= 9999){
				this.isFontSizeSmall = false;
				guiText.font=this.normalFont;
				guiText.material = normalFontMaterial;
				guiText.material.color = new Color(0.1f, 0.0f, 0.0f);
				this.fontWidthSize = 12;
				this.fontStartY = 0;
			}
		}
	}

	// Update is called once per frame
	void Update () {
		if (Camera.main.animation.IsPlaying ("Camera")) {
			//HIDE the image test
			guiText.text="";
			// Moving the icon to -1000,-1000 hides it without disabling it.
			coin.gameObject.guiTexture.pixelInset = new Rect(-1000, -1000, 122, 122);
		}else{
			coin.gameObject.guiTexture.pixelInset = new Rect(0-offset, Screen.height-122-offset, 122, 122);

			//The display of the text
			int coinCount = CoinState.get();
			//font size fix
			fixFontSize(coinCount);
			string displayScore = "" + coinCount;
			//The alignment
			int xPos = this.fontStartX - ( (displayScore.Length*fontWidthSize) );
			guiText.pixelOffset = new Vector2 (xPos, Screen.height - 39-offset + this.fontStartY);
			guiText.text = displayScore;

			if (coinCount == 0) {
				noCoin.gameObject.guiTexture.pixelInset = new Rect(80-offset, Screen.height-80-156-offset, 270, 156);
			} else {
				// An inset at -10000,-10000 keeps the no-coin image off-screen.
				noCoin.gameObject.guiTexture.pixelInset = new Rect(-10000, -10000, 270, 156);
			}
		}
	}
}
