/*
 * Moves the Locator child's z to the absolute zoom value that PinchZoom reports. Start first sets
 * the default zoom, and the first Update deactivates the whole object.
 */
using UnityEngine;

public class PrizeDetailCamera : MonoBehaviour
{
	Transform mLocator;
    PinchZoom mPinchZoom;
    void Start()
    {
        mLocator = transform.FindChild("Locator");
        mPinchZoom = GetComponent<PinchZoom>();
        mPinchZoom.SetZoom(mPinchZoom.ZoomDefault);
	}

	private bool initialized = false ;
	// Update is called once per frame
    void Update()
    {
	    if ( ! initialized )
	    {
			initialized = true;
			gameObject.SetActiveRecursively( false );
		}
    }

    void OnZoom(float iZoom)
    {
        Vector3 pos = mLocator.localPosition;
        pos.z = Mathf.Abs(iZoom);
        mLocator.localPosition = pos;
    }
}
