// Stand-in for the app's Android side, reached through Unity's AndroidJavaClass: it plays that side plainly.
// The store answers unpaid and buys nothing; every call is recorded and printed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaClass
	{
		/// <summary>Every call the game made, but for the questions, as "Class.method(args)".</summary>
		public static readonly List<string> calls = new List<string>();
		static readonly string bootTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
		static string screenLockMode = "true";
		readonly string className;

		public AndroidJavaClass(string className) { this.className = className.Substring(className.LastIndexOf('.') + 1); }

		public void CallStatic(string methodName, params object[] args) { Answer(methodName, args); }

		/// <summary>
		/// Unity would call the named Java method. Here the answer comes from Answer instead: 0,
		/// the kept lock mode, the boot time, or null.
		/// </summary>
		public T CallStatic<T>(string methodName, params object[] args) { return (T)Convert.ChangeType(Answer(methodName, args), typeof(T)); }

		object Answer(string methodName, object[] args)
		{
			switch (methodName)
			{
			case "getSoundResume":
			case "isAdsRemoved":
			case "isDailyPresentEnable":
				return 0;
			case "getScreenLockMode":
				return screenLockMode;
			case "getApplicationBootTime":
				return bootTime;
			case "setScreenLockMode":
				screenLockMode = (string)args[0];
				break;
			}
			string call = className + "." + methodName + "(" + string.Join(", ", args) + ")";
			calls.Add(call);
			Console.WriteLine("[android] " + call);
			if (methodName == "quit") Application.Quit();
			return null;
		}
	}
}
