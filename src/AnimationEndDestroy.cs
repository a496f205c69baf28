/*
 * Destroys its game object once its legacy animation stops playing.
 */
using UnityEngine;

public class AnimationEndDestroy : MonoBehaviour
{
	private void Update()
	{
		if (!gameObject.animation.isPlaying)
		{
			Destroy(gameObject);
		}
	}
}
