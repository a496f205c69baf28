/*
 * Holds global build and test switches. The static constructor calls init before any member is
 * first used, so when release is true the release values replace the field initializers: a new
 * save version, the system language, most switches off and analytics on.
 */
using UnityEngine;

public static class Property
{
	public static string BundleIdentifier = "jp.brarovik.dance";
	public static string SAVE_VERSION = "4";

	public static bool release = true;
	public static bool enBinary = true;
	public static string enIdentifier = "jp.brarovik.endance";

	public static bool logging = true;
	public static string logfile = "dance.log";

	public static SystemLanguage language = SystemLanguage.English;
	public static SystemLanguage targetLanguage = SystemLanguage.Japanese;

	public static bool skipop	= false;
	public static bool combo	= false;

	public static bool fps		= true;
	public static bool reset	= true;
	public static bool chargeCoin = true;

	public static bool auto		= false;
	public static bool autoReset	= false;
	public static bool autoTest	= false;

	public static float autoTimeScale = 15.0f;

	public static bool analytics = false;

	public static bool motionLog = true;

	public static int soundResume = 0;
	
	static Property()
	{
		init();
	}

	// SAVE_VERSION
	public static string SaveVersion()
	{
		// Used as the prefix for PlayerPrefs keys in the save code, so changing SAVE_VERSION
		// points the game at a separate set of saved values.
		return SAVE_VERSION + "_";
	}

	// 初期化
	public static void init()
	{
		if( release )
		{
			SAVE_VERSION = "9999";

			language = Application.systemLanguage;
			logging = false;
			skipop = false;
			combo = false;
			fps = false;
			reset = false;
			chargeCoin = false;
			auto = false;
			autoReset = false;
			autoTest = false;

			analytics = true;

			motionLog = false;

			soundResume = 0;
			// Swaps in the alternate bundle identifier.
			if( enBinary	 )
			{
				BundleIdentifier = enIdentifier;
			}
		}



	}

}
