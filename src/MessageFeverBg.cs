/*
 * Fever message display: Show or ShowCountUp activates the object tree and plays an animation, and
 * Update hides everything once the animation stops. While the message is active, Update also
 * pushes the public color to the child sprites and combo widgets whenever it changes.
 */
using UnityEngine;

public class MessageFeverBg : MonoBehaviour
{
	/// <summary>
	/// Collected once in Start, so sprites added later get no colour updates.
	/// </summary>
	private AutoSpriteBase[] btns;

	public Color color;
    public UIButton comboBgButton;
    public SpriteText comboText;
	private Color mColor;

    //レジストしておくオブジェクト
	public GameObject Message;
    public GameObject ComboBg;
    public GameObject ComboText;

	// Use this for initialization
	private void Start () {
       
        //レジスト！
		btns = GetComponentsInChildren<AutoSpriteBase>();
    }

	public void Show()
	{
		gameObject.SetActiveRecursively(true);
		
        // The combo widgets stay hidden for the plain message; ShowCountUp leaves them shown.
        ComboBg.active = false;
        ComboText.active = false;

		if (gameObject.particleEmitter != null)
		{
			gameObject.particleEmitter.Emit ();
		}
		gameObject.animation.Play();
	}

	public void ShowCountUp()
	{
		gameObject.SetActiveRecursively(true);
		gameObject.animation.Play("MessageFeverCountUp");
	}

    public void SetNumber()
    {
        comboText.Text = "" + GameStateManager.getInstance().GetFeverCount();
    }

	public void Hide()
	{
		gameObject.animation.Stop();
		gameObject.SetActiveRecursively(false);
	}

	// Update is called once per frame
	private void Update () {

		if ( ! gameObject.animation.isPlaying )
		{
			Hide ();
		}
		
		// Recolour only after a change; alpha is forced to 1 before the colour is cached.
		if ( mColor == color )
		{
			return;
		}
		
		color.a = 1.0f ;
		
		for ( int i = 0 ; i < btns.Length ; i ++ )
		{
			btns[i].SetColor( color );
		}
		
		comboBgButton.SetColor( color );
		comboText.SetColor( color );
		mColor = color ;

    }

	void HideBg()
	{
		// Hides the message by zero scale while leaving it active.
		transform.localScale = Vector3.zero;
	}
}
