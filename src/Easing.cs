/*
 * Easing functions that map elapsed time t over a duration d to a value moving from start b by
 * change c, grouped by curve shape. Each works in place on its arguments and needs d non-zero.
 */
using UnityEngine;

public static class Easing
{
	public static class Cubic
	{
		public static float EaseIn(float t, float b, float c, float d)
		{
			t /= d;
			return (c * t * t * t + b);
		}
		
		public static float EaseOut(float t, float b, float c, float d)
		{
			t /= d;
			t--;
			return (c * (t * t * t + 1) + b);
		}
		
		public static float EaseInOut(float t, float b, float c, float d)
		{
			// Halving the duration splits progress into two halves: t<1 is the accelerating first
			// half, and the rest is mirrored after shifting t by 2. Example: d=2, t=1.5 gives
			// t=1.5, then t=−0.5, result c/2·1.875+b.
			t /= d / 2;
			if (t < 1)
			{
				return (c / 2 * t * t * t + b);
			}
			t -= 2;
			return (c / 2 * (t * t * t + 2) + b);
		}
	}
	public static class Quadratic
	{
		public static float EaseIn(float t, float b, float c, float d)
		{
			t /= d;
			return (c * t * t + b);
		}
		
		public static float EaseOut(float t, float b, float c, float d)
		{
			t /= d;
			return (-c * t * (t - 2) + b);
		}
		
		public static float EaseInOut(float t, float b, float c, float d)
		{
			t /= d / 2;
			if (t < 1)
			{
				return (c / 2 * t * t + b);
			}
			t--;
			return (-c / 2 * (t * (t - 2) - 1) + b);
		}
	}
	
	public static class Exponential
	{
		public static float EaseIn(float t, float b, float c, float d)
		{
			// At t=0 this gives b+c·2^−10, slightly above b rather than exactly b.
			return (c * Mathf.Pow(2, 10 * (t / d - 1)) + b);
		}
		
		public static float EaseOut(float t, float b, float c, float d)
		{
			// At t=d this gives b+c·(1−2^−10), just short of b+c.
			return (c * (-Mathf.Pow(2, -10 * t / d) + 1) + b);
		}

		public static float EaseInOut(float t, float b, float c, float d)
		{
			t /= d / 2;
			if (t < 1)
			{
				return (c / 2 * Mathf.Pow(2, 10 * (t - 1)) + b);
			}
			t--;
			return (c / 2 * (-Mathf.Pow(2, -10 * t) + 2) + b);
		}
	}
}
