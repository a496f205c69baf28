/*
 * Shows one feeling effect at a time above the object found by the name Kuma. ReqStart hides every
 * effect before showing the one requested.
 */
using UnityEngine;

public class FeelingManager : MonoBehaviour
{
	public FeelingObjectCtrl[]	p_Feeling;		//　KIND順

	GameObject	m_Kuma;

	void Start()
	{
		m_Kuma = GameObject.Find( "Kuma" );
	}

	public void ReqStart( FeelingObjectCtrl.KIND kind )
	{
		ReqEnd();
		p_Feeling[(int)kind].Show( m_Kuma.transform );
	}

	public void ReqEnd()
	{
		for( int i = 0; i < p_Feeling.Length; i++ )
		{
			p_Feeling[i].Hide();
		}
	}
}
