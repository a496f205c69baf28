/*
 * Debug panel placed under the GUI camera at the help panel's position, with button handlers that
 * shift the panel left and trigger fever coins plus a large hungry-point boost.
 */
using UnityEngine;

public class GUIDebug :MonoBehaviour
{
	// Use this for initialization
	void Start () {
		transform.parent = GameObject.Find("GUICamera").transform;
		transform.localPosition = GameObject.Find("GUIHelp").transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	// ˆÚ“®Žè’iƒ{ƒ^ƒ“
	public void onPressBackButton()
	{
		Vector3 pos = gameObject.transform.localPosition;
		// Each press moves the panel 35 units further left in its parent's space.
		pos.x -= 35.0f;
		gameObject.transform.localPosition = pos;
		return;
	}
	
	// ƒfƒoƒbƒOƒLƒƒƒ‰”­—eƒ{ƒ^ƒ“
	public void onPressButton1()
	{
		Vector3 pos = new Vector3(0.0f, 0.0f);

		GameStateManager.getInstance().SetFeverCoin(pos, true);
		
		//”­—e‚³‚¹‚é
		HungryState.addHungryPoint(1000000000.0f);
		return;
	}
}
