/*
 * Turns the change in two-finger pinch distance into a clamped zoom target, eases the current zoom
 * toward it each frame through Common.RateMoveValue, and sends OnZoom with the result to this
 * GameObject. Flick rotation is disabled while a pinch is active, and any touch cancels the
 * automatic zoom animation.
 */
using UnityEngine;

public class PinchZoom : MonoBehaviour
{
	public bool Enable;
	public float ZoomDefault;

	public float ZoomMin;
	public float ZoomMax;
	public float ZoomSpeed;
	public float ZoomRate;
	public float AnimationDuration = 1.0f ;

	public bool AnimationZoom;

	public FlickRotation flickRotation;

	private bool mIsTouch;
	private float mPreviousLength;
	private float mTarget;
	private float mCurrent;

	public void Stop()
	{
		mTarget = mCurrent;
	}

	public void StartAnimation()
	{
		AnimationZoom = true;
		SetZoom(ZoomMax);
	}

	public void SetZoom( float iZoom )
	{
		mTarget = Mathf.Clamp(iZoom, ZoomMin, ZoomMax);
	}

	void Awake ()
	{
		mIsTouch = false;
		mPreviousLength = 0.0f;
		mTarget = ZoomDefault;
		mCurrent = ZoomDefault;
	}
	
	void Update ()
	{
		if (Enable == true && Input.touchCount == 2)
		{
			Vector2 point0 = Input.GetTouch(0).position;
			Vector2 point1 = Input.GetTouch(1).position;
			
			float length = (point0 - point1).magnitude;
			
			if ( mIsTouch )
			{
				// Fingers moving closer raise the target: going from 200 to 180 pixels with
				// ZoomSpeed 0.01 adds 0.2.
				SetZoom(mTarget + (mPreviousLength - length) * ZoomSpeed);
			}
			
			mPreviousLength = length;
			mIsTouch = true;
		}
		else
		{
			mIsTouch = false;
		}
		
		if ( Input.touchCount > 0 )
		{
			AnimationZoom = false ;
		}
		
		if ( mIsTouch )
		{
			flickRotation.enabled = false ;
		}
		else {
			flickRotation.enabled = true ;
		}


		if ( AnimationZoom )
		{
			// Applied per frame, not scaled by time: starting from ZoomMax, the target drops by
			// (ZoomMax - ZoomMin) / AnimationDuration each frame, clamped at ZoomMin.
			mTarget -= ( ZoomMax - ZoomMin ) / AnimationDuration ;
			SetZoom( mTarget );
		}
		
		mCurrent = Common.RateMoveValue(mCurrent, mTarget, ZoomRate, 0.0f);
		
		SendMessage("OnZoom", mCurrent);
	}
}
