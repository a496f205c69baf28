/*
 * Keeps the projector shadow 1.5 units above the Kuma object while enabled; Awake disables it, so
 * it stays inactive until SetEnable(true) is called.
 */
using UnityEngine;

public class ProjectorShadowCtrl : MonoBehaviour {
	
	GameObject		m_Kuma;
	bool			m_Enable;
	
	void Awake()
	{
		SetEnable( false );
	}
	
	void Start ()
	{
		m_Kuma = GameObject.Find( "Kuma" );
	}

	void Update ()
	{
		if( !m_Enable ) {
			return;
		}
		
		if( m_Kuma == null ) {
			return;
		}
		
		Vector3 pos = m_Kuma.transform.position;
		pos.y += 1.5f;
		transform.position = pos;
	}
	
	public void SetEnable( bool flg )
	{
		m_Enable		 = flg;
		// Both the update flag and the GameObject's active state follow flg.
		gameObject.active = flg;
	}
}
