/*
 * Message that activates its object tree and plays its animation, then deactivates once the
 * animation stops.
 */
using UnityEngine;

public class MessageBg : MonoBehaviour
{
	// 演出中(フィーバー中)に代わりに出すもの
	public GameObject prizeEvent;

	public void Show()
	{
		gameObject.SetActiveRecursively(true);
		gameObject.animation.Play();
	}

	private void Update()
	{
		if (!gameObject.animation.isPlaying)
		{
			gameObject.SetActiveRecursively(false);
		}
	}
}
