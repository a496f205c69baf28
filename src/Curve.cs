/*
 * Evaluates points on two kinds of parametric curve: a Bezier curve of any degree from a
 * control-point array, and a cubic curve from start and end positions plus start and end velocity
 * vectors. Both are pure functions with no shared state.
 */
using UnityEngine;

public static class Curve {
	
	/// <summary>
	/// 制御点からベジェ曲線上の位置を求める
	/// </summary>
	public static Vector3 Bezier(Vector3[] pt, float t) {
		Vector3 result = Vector3.zero;
		int degree = pt.Length - 1;
		for (int i = 0; i < pt.Length; i++) {
			// Each point gets the Bernstein weight C(n,i)·t^i·(1−t)^(n−i); with three points at
			// t=0.5 the weights are 0.25, 0.5, 0.25.
			result += pt[i] * combi(degree, i) * Mathf.Pow(t, i) * Mathf.Pow(1f - t, degree - i);
		}
		return result;
	}
	
	/// <summary>
	/// 組み合わせの数 mCn
	/// </summary>
	static float combi(int m, int n) {
		int top;
		int value = 1;
		top = m;
		for (int i = 1; i <= n; i++) {
			// Multiplying before dividing keeps each step an exact integer: C(4,2) goes 4·1/1=4,
			// then 4·3/2=6.
			value = value * top / i;
			top--;
		}
		return value;
	}
	
	/// <summary>
	/// ファーガソン曲線上の位置を求める
	/// </summary>
	public static Vector3 Ferguson(Vector3 sPos, Vector3 dPos, Vector3 sVel, Vector3 dVel, float time) {
		Vector3 result = Vector3.zero;
		float t3 = Mathf.Pow(time, 3f);
		float t2 = Mathf.Pow(time, 2f);
		float t1 = time;
		float t0 = 1f;
		// h1..h4 are the cubic Hermite basis weights: at time 0 only h1 is 1, so the result is
		// sPos; at time 1 only h2 is 1, giving dPos.
		float h1 = t3 * 2f + t2 * -3f + t1 * 0f + t0 * 1f;
		float h2 = t3 * -2f + t2 * 3f + t1 * 0f + t0 * 0f;
		float h3 = t3 * 1f + t2 * -2f + t1 * 1f + t0 * 0f;
		float h4 = t3 * 1f + t2 * -1f + t1 * 0f + t0 * 0f;
		result.x = h1 * sPos.x + h2 * dPos.x + h3 * sVel.x + h4 * dVel.x;
		result.y = h1 * sPos.y + h2 * dPos.y + h3 * sVel.y + h4 * dVel.y;
		result.z = h1 * sPos.z + h2 * dPos.z + h3 * sVel.z + h4 * dVel.z;
		return result;
	}
}
