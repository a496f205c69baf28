/*
 * Input and easing helpers. GetTouch reports a first-finger touch start or a Fire1 press, and
 * RateMoveValue eases a value toward a target.
 */
using UnityEngine;

public static class Common
{
	public struct CustomTouch
	{
		public Vector2 position;
	}

	//　タッチ(クリック)した瞬間だけtrue
	public static bool GetTouch( out CustomTouch touch )
	{
		touch = new CustomTouch();
		// A touch start takes priority; the mouse is used only when no finger began this frame.
		if( Input.touchCount > 0 && Input.GetTouch( 0 ).phase == TouchPhase.Began )
		{
			touch.position = Input.GetTouch( 0 ).position;
			return true;
		}
		if( Input.GetButtonDown( "Fire1" ) )
		{
			touch.position = new Vector2( Input.mousePosition.x, Input.mousePosition.y );
			return true;
		}
		return false;
	}

	//　目標値に割合で近づける(min以内なら目標値にする)
	public static float RateMoveValue( float current, float target, float rate, float min )
	{
		// With rate 0.5, current 0 and target 10, the result is 5. Snapping within min stops the
		// approach from going on forever.
		current += ( target - current ) * rate;
		if( Mathf.Abs( target - current ) <= min )
		{
			current = target;
		}
		return current;
	}
}
