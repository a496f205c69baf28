/*
 * Colours and aims a light-beam mesh. Its material colour is the base colour with alpha scaled by
 * a separate factor. The mesh is turned toward the target, then spun by an extra rotation.
 */
using UnityEngine;

//　スポットライトの光の筋(メッシュは原点からローカル-Yに伸びる)
public class SpotLineRenderCtrl : MonoBehaviour
{
	Color	m_Color = Color.white;
	float	m_Alpha = 1.0f;
	Vector3	m_Target;
	Vector3	m_Rotate;

	public void SetColor( Color color )
	{
		m_Color = color;
		SetMaterialColor();
	}

	public void SetAlpha( float alpha )
	{
		m_Alpha = alpha;
		SetMaterialColor();
	}

	public void SetEnable( bool enable )
	{
		renderer.enabled = enable;
	}

	//　筋の軸まわりの回転
	public void SetRotate( Vector3 rotate )
	{
		m_Rotate = rotate;
		LookTarget();
	}

	public void SetTargetPosition( Vector3 pos )
	{
		m_Target = pos;
		LookTarget();
	}

	void SetMaterialColor()
	{
		Color color = m_Color;
		// Alpha 0.5 applied to a colour with alpha 0.8 gives 0.4.
		color.a *= m_Alpha;
		renderer.material.color = color;
	}

	void LookTarget()
	{
		// The -90° X turn maps the mesh's -Y axis onto the look direction. m_Rotate is applied
		// last, about the mesh's own axes.
		transform.rotation = Quaternion.LookRotation( m_Target - transform.position ) * Quaternion.Euler( -90.0f, 0.0f, 0.0f ) * Quaternion.Euler( m_Rotate );
	}
}
