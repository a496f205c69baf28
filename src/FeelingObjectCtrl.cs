/*
 * Effect that follows a target transform at a fixed offset. It plays its animation when shown and
 * hides itself once the animation ends.
 */
using UnityEngine;

//　クマの上に出る気持ち(アニメーションが終わったら消える)
public class FeelingObjectCtrl : MonoBehaviour
{
	public enum KIND
	{
		LOVE = 0,
	};

	public Vector3	m_Offset;		//　クマからの位置

	Transform	m_Target;

	public void Show( Transform target )
	{
		m_Target = target;
		gameObject.SetActiveRecursively( true );
		transform.position = m_Target.position + m_Offset;
		gameObject.animation.Play();
	}

	public void Hide()
	{
		gameObject.animation.Stop();
		gameObject.SetActiveRecursively( false );
	}

	void LateUpdate()
	{
		// Show sets m_Target, so it must run before the object is active in LateUpdate.
		transform.position = m_Target.position + m_Offset;
		if( !gameObject.animation.isPlaying )
		{
			Hide();
		}
	}
}
