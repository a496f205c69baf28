/*
 * Wraps static calls into Android helper classes named by the bundle identifier plus a suffix:
 * billing, analytics and an app helper. Every entry point first checks Property.release; outside
 * release builds the void methods return at once and the queries return fixed defaults, so no Java
 * call is made. Analytics calls also need Property.analytics, and the level, dance and prize
 * trackers all go through TrackPageView with a short path prefix. GetApplicationBootTime sets the
 * shared isNativeTimeReceived flag that IsNativeTimeReceived reports, so callers should ask for
 * the time before reading the flag.
 */
using UnityEngine;

public static class Native
{
	/// <summary>
	/// Set only by GetApplicationBootTime: true when a time was parsed, or always in non-release
	/// builds.
	/// </summary>
	private static bool isNativeTimeReceived = false;

	public static void CallItemList()
	{
		if (Property.release == false)
		{
			return;
		}
		
		// The Java class name is the bundle identifier with ".InAppBillingHelper" appended; the
		// same pattern with other suffixes is used below.
		AndroidJavaClass helperClass = new AndroidJavaClass (Property.BundleIdentifier + ".InAppBillingHelper");
		helperClass.CallStatic ("showItemList");
	}

	public static void RequestPurchase (int index) 
	{
		if (Property.release == false)
		{
			return;
		}

		AndroidJavaClass helperClass = new AndroidJavaClass (Property.BundleIdentifier + ".InAppBillingHelper");
		helperClass.CallStatic ("requestMarket", index);
	}
	
	/// <summary>
	/// Apart from the release guard, ShowIndicator and HideIndicator do nothing.
	/// </summary>
	public static void ShowIndicator ()
	{
		if (Property.release == false)
		{
			return;
		}
	}

	public static void HideIndicator ()
	{
		if (Property.release == false)
		{
			return;
		}
	}

	public static void TrackPageView(string page)
	{
		if (Property.release == false)
		{
			return;
		}
		// Page views are sent only when both release and analytics are on.
		if (Property.analytics == false)
		{
			return;
		}

		AndroidJavaClass helperClass = new AndroidJavaClass (Property.BundleIdentifier + ".AnalyticsHelper");
		helperClass.CallStatic ("trackPageView", page);
	}

	/// <summary>
	/// Level 12 is reported as page "/L/12"; dance and prize use "/D/" and "/P/".
	/// </summary>
	public static void TrackLevelCount(int level)
	{
		TrackPageView("/L/" + level);
	}

	public static void TrackDanceCount(int dance)
	{
		TrackPageView("/D/" + dance);
	}

	public static void TrackPrizeCount(int prize)
	{
		TrackPageView("/P/" + prize);
	}

	public static void goReview ()
	{
		if (Property.release == false)
		{
			return;
		}

		AndroidJavaClass helperClass = new AndroidJavaClass (Property.BundleIdentifier + ".AppHelper");
		if (helperClass != null)
		{
			helperClass.CallStatic("goReview");
		}
	}

	public static void goDeveloperSite ()
	{
		if (Property.release == false)
		{
			return;
		}

		AndroidJavaClass helperClass = new AndroidJavaClass (Property.BundleIdentifier + ".AppHelper");
		if (helperClass != null)
		{
			helperClass.CallStatic("goDeveloperSite");
		}
	}

	/// <summary>
	/// Outside release the lock mode reads as on.
	/// </summary>
	public static bool getScreenLockMode ()
	{
		if (Property.release == false)
		{
			return true;
		}
		
		bool resBool = true;
		AndroidJavaClass helperClass = new AndroidJavaClass (Property.BundleIdentifier + ".AppHelper");
		if (helperClass != null)
		{
			string resString = helperClass.CallStatic<string>("getScreenLockMode");
			// Only the exact string "true" counts as on; anything else, including "True", gives
			// false.
			resBool = resString.Equals("true");
		}
		return resBool;
	}

	public static void setScreenLockMode (bool flag)
	{
		if (Property.release == false)
		{
			return;
		}

		AndroidJavaClass helperClass = new AndroidJavaClass (Property.BundleIdentifier + ".AppHelper");
		if (helperClass != null)
		{
			// The flag crosses to Java as the string "true" or "false", matching how
			// getScreenLockMode reads it back.
			helperClass.CallStatic("setScreenLockMode", (flag ? "true" : "false"));
		}
	}

	public static int getSoundResume ()
	{
		if (Property.release == false)
		{
			return 0;
		}
		
		AndroidJavaClass helperClass = new AndroidJavaClass (Property.BundleIdentifier + ".AppHelper");
		if (helperClass != null)
		{
			return helperClass.CallStatic<int>("getSoundResume");
		}
		return 0;
	}

	public static bool IsAdsRemoved ()
	{
		if (Property.release == false)
		{
			// Outside release ads count as removed; in release the Java side must return 1 for
			// true.
			return true;
		}
		
		AndroidJavaClass helperClass = new AndroidJavaClass (Property.BundleIdentifier + ".AppHelper");
		
		if (helperClass != null)
		{
			int resInt = helperClass.CallStatic<int>("isAdsRemoved");
			return (resInt == 1 ? true : false);
		}
		return false;

	}
	public static void SetShopMenuButton (bool flag)
	{
		if (Property.release == false)
		{
			return;
		}

		AndroidJavaClass helperClass = new AndroidJavaClass (Property.BundleIdentifier + ".AppHelper");
		helperClass.CallStatic ("setShopMode", flag);
	}

	public static bool IsDailyPresentEnable ()
	{
		if (Property.release == false)
		{
			return true;
		}
		
		AndroidJavaClass helperClass = new AndroidJavaClass (Property.BundleIdentifier + ".AppHelper");
		// Returns true only when the Java side returns 1.
		int resInt = helperClass.CallStatic<int>("isDailyPresentEnable");
		return (resInt == 1 ? true : false);
	}

	public static bool IsNativeTimeReceived()
	{
		return isNativeTimeReceived;
	}

	/// <summary>
	/// Outside release this returns DateTime.MinValue but still marks the time as received.
	/// </summary>
	public static System.DateTime GetApplicationBootTime ()
	{
		if (Property.release == false)
		{
			isNativeTimeReceived = true;
			return System.DateTime.MinValue;
		}

		AndroidJavaClass helperClass = new AndroidJavaClass (Property.BundleIdentifier + ".AppHelper");
		string resString = helperClass.CallStatic<string>("getApplicationBootTime");
		
		// Cleared before the call result is checked, so an empty, null or unparsable reply leaves
		// it false.
		isNativeTimeReceived = false;
		
		if (resString != null && !resString.Equals(string.Empty))
		{
			try {
				// A string that DateTime.Parse rejects falls to the catch and returns MinValue.
				System.DateTime resTime = System.DateTime.Parse(resString);
				isNativeTimeReceived = true;
				return resTime;
			} catch(System.Exception) {
				return System.DateTime.MinValue;
			}
		}
		return System.DateTime.MinValue;
	}

	public static void applicationQuit ()
	{
		if (Property.release == false)
		{
			return;
		}
		AndroidJavaClass helperClass = new AndroidJavaClass (Property.BundleIdentifier + ".AppHelper");
		helperClass.CallStatic ("quit");
	}

	/// <summary>
	/// Forwards to the Java helper's "agecheck" method; nothing is returned to Unity.
	/// </summary>
	public static void agecheck ()
	{
		if (Property.release == false)
		{
			return;
		}

		AndroidJavaClass helperClass = new AndroidJavaClass (Property.BundleIdentifier + ".AppHelper");
		helperClass.CallStatic ("agecheck");
	}

	public static void SetProgressBar (bool flag)
	{
		if (Property.release == false)
		{
			return;
		}
		
		AndroidJavaClass helperClass = new AndroidJavaClass (Property.BundleIdentifier + ".AppHelper");
		if (helperClass != null)
		{
			helperClass.CallStatic("setProgressBar", (flag ? "true" : "false"));
		}
	}
}
