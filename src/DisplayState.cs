/*
 * Saved on/off flags, stored as 1 or 0 under version-prefixed PlayerPrefs keys. A key that was
 * never set reads as false.
 */
using UnityEngine;

//　表示済みフラグ
public static class DisplayState
{
	public static bool getAnime()
	{
		return PlayerPrefs.GetInt( Property.SaveVersion() + "displayAnime", 0 ) == 1;
	}

	public static void setAnime( bool flag )
	{
		PlayerPrefs.SetInt( Property.SaveVersion() + "displayAnime", flag ? 1 : 0 );
	}

	public static bool getTouch()
	{
		return PlayerPrefs.GetInt( Property.SaveVersion() + "displayTouch", 0 ) == 1;
	}

	public static void setTouch( bool flag )
	{
		PlayerPrefs.SetInt( Property.SaveVersion() + "displayTouch", flag ? 1 : 0 );
	}
}
