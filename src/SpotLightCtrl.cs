/*
 * Wraps a Light. The setters pass colour, enable and angle through, and moving either the base or
 * the target re-aims the light.
 */
using UnityEngine;

//　フィーバーのスポットライト
public class SpotLightCtrl : MonoBehaviour
{
	Vector3	m_Target;

	public void SetColor( Color color )
	{
		light.color = color;
	}

	public void SetEnable( bool enable )
	{
		light.enabled = enable;
	}

	public void SetSpotAngle( float angle )
	{
		light.spotAngle = angle;
	}

	public void SetTargetPosition( Vector3 pos )
	{
		m_Target = pos;
		LookTarget();
	}

	public void SetBasePosition( Vector3 pos )
	{
		transform.position = pos;
		LookTarget();
	}

	void LookTarget()
	{
		// Both position setters call this, so the light faces the target whichever end moved last.
		transform.rotation = Quaternion.LookRotation( m_Target - transform.position );
	}
}
