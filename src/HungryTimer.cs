/*
 * Lowers fullness in two modes. Normally it subtracts a fixed amount for each whole real-time
 * interval since the last reduction. That time is saved to PlayerPrefs, so time passed between
 * runs still counts. In fever mode, started by ReqFeverTime, fullness falls in a straight line
 * from its starting value to zero. That takes a duration set by the level table and a sweets
 * bonus. ReqNormal returns to real-time reduction.
 */
using UnityEngine;

//　満腹度の減少(通常：実時間　フィーバー：ゲーム時間)
public class HungryTimer : MonoBehaviour
{
	bool				m_Fever;
	float				m_FeverTime;		//　フィーバーの長さ
	float				m_FeverNowTime;
	float				m_FeverPoint;		//　フィーバー開始時の満腹度
	System.DateTime		m_LastTime;			//　最後に減らした時刻

	void Start()
	{
		m_Fever = false;
		string ticks = PlayerPrefs.GetString( Property.SaveVersion() + "hungryTime", string.Empty );
		if( ticks == string.Empty )
		{
			SetLastTime( System.DateTime.Now );
		}
		else
		{
			m_LastTime = new System.DateTime( long.Parse( ticks ) );
		}
	}

	void Update()
	{
		if( m_Fever )
		{
			ExecFever();
		}
		else
		{
			ExecNormal();
		}
	}

	void ExecNormal()
	{
		// The setting is in hours, so 0.5 gives 1800 seconds.
		double interval = ParameterEditor.getHungryReduceInterval() * 3600.0;
		double sec = ( System.DateTime.Now - m_LastTime ).TotalSeconds;
		if( sec < 0 )
		{
			// A clock earlier than the saved time restarts the count from now.
			SetLastTime( System.DateTime.Now );
		}
		else if( sec >= interval )
		{
			int n = (int)( sec / interval );
			HungryState.addHungryPoint( (float)( -ParameterEditor.gethungryReducePoint() * n ) );
			// Advancing by whole intervals only lets the partial remainder count toward the next
			// reduction.
			SetLastTime( m_LastTime.AddSeconds( interval * n ) );
		}
	}

	//　フィーバー時間で0まで減らす
	void ExecFever()
	{
		m_FeverNowTime += Time.deltaTime;
		// With 40 at the start and 3 of 10 seconds gone, the target is 28. Adding the difference
		// sets fullness to it through the clamp.
		float point = Mathf.Max( 0.0f, m_FeverPoint * ( 1.0f - m_FeverNowTime / m_FeverTime ) );
		HungryState.addHungryPoint( point - HungryState.getHungryPoint() );
	}

	void SetLastTime( System.DateTime time )
	{
		m_LastTime = time;
		PlayerPrefs.SetString( Property.SaveVersion() + "hungryTime", m_LastTime.Ticks.ToString() );
	}

	//　フィーバー開始(満腹度を足した後の延長も)
	public bool ReqFeverTime()
	{
		int kumaLv = KumaLvState.getKumaLv();
		// The table is indexed by level minus one, so level 1 uses entry 0.
		m_FeverTime = ParameterEditor.getFeverTimeTable()[kumaLv - 1] * ( 1.0f + SweetsState.getBonusRatio( SweetsState.BONUS.FEVER_TIME ) );
		m_FeverNowTime = 0.0f;
		m_FeverPoint = HungryState.getHungryPoint();
		m_Fever = true;
		return true;
	}

	public void ReqNormal()
	{
		m_Fever = false;
	}
}
