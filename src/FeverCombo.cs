/*
 * Plays a success or failure combo animation. SetResult records the outcome and, on success, asks
 * KumaCameraCtrl for its combo camera. Each Update shows the child matching the result.
 */
using UnityEngine;

public class FeverCombo : MonoBehaviour
{
	public GameObject Success;
	public GameObject Failure;

	private bool mSuccess;
	private bool mPlay;

	public void SetResult(bool success)
	{
		mSuccess = success;
		mPlay = true;

		if (success)
		{
			GameObject.Find("KumaCameraCtrl").GetComponent<KumaCameraCtrl>().ReqComboCamera();
		}
	}

	// 表示は SetActiveRecursively(true) の後に決める
	private void Update()
	{
		Success.active = mSuccess;
		Failure.active = !mSuccess;

		// The flag starts the clip on the next Update after SetResult. Once the clip stops, the
		// whole object is deactivated.
		if (mPlay)
		{
			mPlay = false;
			gameObject.animation.Play();
		}
		else if (!gameObject.animation.isPlaying)
		{
			gameObject.SetActiveRecursively(false);
		}
	}
}
