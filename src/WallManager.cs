/*
 * Raises and lowers each child wall by easing a 0-1 rate toward a target every frame. A wall's
 * position is its Start-time local position plus up to m_Height upward.
 */
using UnityEngine;

//　フィーバーの壁(子が壁)
public class WallManager : MonoBehaviour
{
	public float	m_Height;		//　上がる高さ
	public float	m_Time;			//　上げ下げの秒数

	Vector3[]	m_BasePos;
	float[]		m_Rate;			//　0:下 1:上
	float[]		m_Target;

	void Start()
	{
		// Children are recorded once here, so a wall added later is not moved.
		int num = transform.GetChildCount();
		m_BasePos = new Vector3[num];
		m_Rate = new float[num];
		m_Target = new float[num];
		for( int i = 0; i < num; i++ )
		{
			m_BasePos[i] = transform.GetChild( i ).localPosition;
		}
	}

	void Update()
	{
		for( int i = 0; i < m_Rate.Length; i++ )
		{
			// The rate moves at 1/m_Time per second, so with m_Time 0.5 a full rise takes half a
			// second.
			m_Rate[i] = Mathf.MoveTowards( m_Rate[i], m_Target[i], Time.deltaTime / m_Time );
			transform.GetChild( i ).localPosition = m_BasePos[i] + Vector3.up * ( m_Height * m_Rate[i] );
		}
	}

	//　壁を出す(-1:全部)
	public void AppearWall( int index )
	{
		for( int i = 0; i < m_Target.Length; i++ )
		{
			if( index < 0 || index == i )
			{
				m_Target[i] = 1.0f;
			}
		}
	}

	public void DisappearWall()
	{
		for( int i = 0; i < m_Target.Length; i++ )
		{
			m_Target[i] = 0.0f;
		}
	}

	public bool IsFinish()
	{
		for( int i = 0; i < m_Rate.Length; i++ )
		{
			// Exact comparison holds because MoveTowards lands exactly on its target.
			if( m_Rate[i] != m_Target[i] )
			{
				return false;
			}
		}
		return true;
	}
}
