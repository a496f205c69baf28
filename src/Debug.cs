using UnityEngine;

/// <summary>
/// Unityの<c>Debug</c>をラップして製品ビルドに出力しない。
/// </summary>
public static class Debug {

	/// <summary>
	/// <para>Unityの<see cref="UnityEngine.Debug.Break"/>を呼び出す。</para>
	/// <para>製品ビルドでは何もしない</para>
	/// </summary>
	public static void Break() {
		// Output needs both a development build and Property.release not being true. Either check
		// alone suppresses it.
		if (!IsEnable()) {
			// 無効
			return;
		}
		if (Property.release != true) {
			// This call is fully qualified because this class is itself named Debug. An
			// unqualified call here would resolve to this wrapper and recurse.
			UnityEngine.Debug.Break();
		}
	}

	/// <summary>
	/// <para>Unityの<see cref="UnityEngine.Debug.Log"/>を呼び出す。</para>
	/// <para>製品ビルドでは何もしない</para>
	/// </summary>
	public static void Log(object message) {
		// Callers outside a namespace that write Debug.Log resolve to this class rather than
		// UnityEngine.Debug, so every such log passes these two checks.
		if (!IsEnable()) {
			// 無効
			return;
		}
		if (Property.release != true) {
			UnityEngine.Debug.Log(message);
		}
	}

	/// <summary>
	/// <para>Unityの<see cref="UnityEngine.Debug.Log"/>を呼び出す。</para>
	/// <para>製品ビルドでは何もしない</para>
	/// </summary>
	public static void Log(object message, Object context) {
		if (!IsEnable()) {
			// 無効
			return;
		}
		if (Property.release != true) {
			UnityEngine.Debug.Log(message, context);
		}
	}

	/// <summary>
	/// <para>Unityの<see cref="UnityEngine.Debug.LogError"/>を呼び出す。</para>
	/// <para>製品ビルドでは何もしない</para>
	/// </summary>
	public static void LogError(object message) {
		if (!IsEnable()) {
			// 無効
			return;
		}
		if (Property.release != true) {
			UnityEngine.Debug.LogError(message);
		}
	}

	/// <summary>
	/// <para>Unityの<see cref="UnityEngine.Debug.LogError"/>を呼び出す。</para>
	/// <para>製品ビルドでは何もしない</para>
	/// </summary>
	public static void LogError(object message, Object context) {
		if (!IsEnable()) {
			// 無効
			return;
		}
		if (Property.release != true) {
			UnityEngine.Debug.LogError(message, context);
		}
	}

	/// <summary>
	/// <para>Unityの<see cref="UnityEngine.Debug.LogWarning"/>を呼び出す。</para>
	/// <para>製品ビルドでは何もしない</para>
	/// </summary>
	public static void LogWarning(object message) {
		if (!IsEnable()) {
			// 無効
			return;
		}
		if (Property.release != true) {
			UnityEngine.Debug.LogWarning(message);
		}
	}

	/// <summary>
	/// <para>Unityの<see cref="UnityEngine.Debug.LogWarning"/>を呼び出す。</para>
	/// <para>製品ビルドでは何もしない</para>
	/// </summary>
	public static void LogWarning(object message, Object context) {
		if (!IsEnable()) {
			// 無効
			return;
		}
		if (Property.release != true) {
			UnityEngine.Debug.LogWarning(message, context);
		}
	}

	/// <summary>
	/// <para>Unityの<see cref="UnityEngine.Debug.DrawRay"/>を呼び出す。</para>
	/// <para>製品ビルドでは何もしない</para>
	/// </summary>
	public static void DrawRay(Vector3 start, Vector3 dir) {
		// Each wrapper repeats the same two checks. A new overload needs both to stay silent in
		// release.
		if (!IsEnable()) {
			// 無効
			return;
		}
		if (Property.release != true) {
			UnityEngine.Debug.DrawRay(start, dir);
		}
	}

	/// <summary>
	/// <para>Unityの<see cref="UnityEngine.Debug.DrawRay"/>を呼び出す。</para>
	/// <para>製品ビルドでは何もしない</para>
	/// </summary>
	public static void DrawRay(Vector3 start, Vector3 dir, Color color) {
		if (!IsEnable()) {
			// 無効
			return;
		}
		if (Property.release != true) {
			UnityEngine.Debug.DrawRay(start, dir, color);
		}
	}

	/// <summary>
	/// <para>Unityの<see cref="UnityEngine.Debug.DrawLine"/>を呼び出す。</para>
	/// <para>製品ビルドでは何もしない</para>
	/// </summary>
	public static void DrawLine(Vector3 start, Vector3 end) {
		if (!IsEnable()) {
			// 無効
			return;
		}
		if (Property.release != true) {
			UnityEngine.Debug.DrawLine(start, end);
		}
	}

	/// <summary>
	/// <para>Unityの<see cref="UnityEngine.Debug.DrawLine"/>を呼び出す。</para>
	/// <para>製品ビルドでは何もしない</para>
	/// </summary>
	public static void DrawLine(Vector3 start, Vector3 end, Color color) {
		if (!IsEnable()) {
			// 無効
			return;
		}
		if (Property.release != true) {
			UnityEngine.Debug.DrawLine(start, end, color);
		}
	}

	/// <summary>
	/// <para>Unityの<see cref="UnityEngine.Debug.DrawLine"/>を呼び出す。</para>
	/// <para>製品ビルドでは何もしない</para>
	/// </summary>
	public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) {
		if (!IsEnable()) {
			// 無効
			return;
		}
		if (Property.release != true) {
			UnityEngine.Debug.DrawLine(start, end, color, duration, depthTest);
		}
	}

	/// <summary>
	/// ログ出力が有効かどうかを返す。
	/// </summary>
	/// <returns>true:有効、false:無効</returns>
	static private bool IsEnable() {
		// isDebugBuild is also true in the Unity Editor, so there only Property.release decides.
		return UnityEngine.Debug.isDebugBuild;
	}

}
