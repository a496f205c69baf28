/*
 * Turns the target about Y by one finger's horizontal drag.
 */
using UnityEngine;

public class FlickRotation : MonoBehaviour
{
	public Transform target;
	public float speed = 0.5f;

	// 指一本のドラッグで景品を回す
	private void Update()
	{
		if (Input.touchCount == 1)
		{
			target.Rotate(0, -Input.GetTouch(0).deltaPosition.x * speed, 0);
		}
	}
}
