using UnityEngine;

/// <summary>
/// manage screen resolution.
/// </summary>
public class ResolutionAdjustment {

	/// <summary>
	/// Base screen width.
	/// </summary>
	public const float WIDTH = 480.0f;
	/// <summary>
	/// Base screen height.
	/// </summary>
	public const float HEIGHT = 800.0f;
	
	
	/// <summary>
	/// Frame of the last calculation.
	/// </summary>
	private static int mCalclationFrame = -1;

	/// <summary>
	/// Compensation rate of resolution
	/// </summary>
	private static Vector2 mAdjustmentRate = new Vector2(1.0f, 1.0f);

	/// <summary>
	/// reverse
	/// </summary>
	private static Vector2 mAdjustmentRateReverce = new Vector2(1.0f, 1.0f);
	
	
	/// <summary>
	/// Aspect ratio of the shorter side to the longer side.
	/// </summary>
	private static Vector2 mAspectRate = new Vector2(1.0f, 1.0f);

	/// <summary>
	/// Calculated compensation ratio of the resolution.
	/// </summary>
	public static void CalculateScreenRate() {
		//Already calculated in this frame
		if (Time.frameCount == mCalclationFrame) {
			// Rates are cached per frame: repeated calls in one frame reuse them, and a resize is
			// only seen from the next frame.
			return;
		}
		
		//Compensation ratio calculated
		mAdjustmentRate.x = Screen.width / WIDTH;
		// This is float division since WIDTH and HEIGHT are float; e.g. 360x600 gives (0.75,
		// 0.75).
		mAdjustmentRate.y = Screen.height / HEIGHT;
		
		// The clamp means only smaller screens scale down: 720x1200 gives (1, 1).
		if (mAdjustmentRate.x > 1.0f) {
			mAdjustmentRate.x = 1.0f;
		}
		if (mAdjustmentRate.y > 1.0f) {
			mAdjustmentRate.y = 1.0f;
		}
		
		if (Screen.width > Screen.height) {
			// This is shorter side over longer side: 480x800 gives (1, 0.6) and 800x480 gives
			// (0.6, 1).
			mAspectRate.x = (float)Screen.height / (float)Screen.width;
			mAspectRate.y = 1.0f;
		} else {
			mAspectRate.x = 1.0f;
			mAspectRate.y = (float)Screen.width / (float)Screen.height;
		}
		
		//Calculate the compensation ratio Reverse
		mAdjustmentRateReverce.x = WIDTH / Screen.width;
		// The reverse rates are not clamped, so on 720x1200 they are about (0.667, 0.667) while
		// the forward rates stay 1. Reverse undoes Convert only on screens no larger than the
		// base.
		mAdjustmentRateReverce.y = HEIGHT / Screen.height;
		
		//Remember the calculated frame
		mCalclationFrame = Time.frameCount;
	}

	/// <summary>
	/// Returns the compensation ratio of the resolution.
	/// </summary>
	public static Vector2 GetScreenRate() {
		return mAdjustmentRate;	
	}
	
	public static Vector2 GetAspectRate() {
		return mAspectRate;
	}
	
	public static float GetScreenRateFloat() {
		return (float)Screen.height / (float)Screen.width;
	}
	
	/// <summary>
	/// Applies the resolution compensation factor to the specified position (Vector).
	/// </summary>
	public static Vector2 Convert(Vector2 iPosition) {
		// This uses the cached rates. Until CalculateScreenRate runs they stay (1, 1).
		iPosition.x *= mAdjustmentRate.x;
		iPosition.y *= mAdjustmentRate.y;
		
		return iPosition;
	}

	/// <summary>
	/// Applies the reverse compensation factor to the specified position.
	/// </summary>
	public static Vector2 Reverse(Vector2 iPosition) {
		iPosition.x *= mAdjustmentRateReverce.x;
		iPosition.y *= mAdjustmentRateReverce.y;
		
		return iPosition;
	}
	
	/// <summary>
	/// Applies the resolution compensation factor to the specified rect.
	/// </summary>
	public static Rect Convert(Rect iRect) {
		iRect.x *= mAdjustmentRate.x;
		iRect.y *= mAdjustmentRate.y;
		iRect.width *= mAdjustmentRate.x;
		iRect.height *= mAdjustmentRate.y;
		
		return iRect;
	}

	public static Rect Reverse(Rect iRect) {
		iRect.x *= mAdjustmentRateReverce.x;
		iRect.y *= mAdjustmentRateReverce.y;
		iRect.width *= mAdjustmentRateReverce.x;
		iRect.height *= mAdjustmentRateReverce.y;
		
		return iRect;
	}
}
