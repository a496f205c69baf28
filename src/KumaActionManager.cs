/*
 * Moves the character object between idle, eating queued prizes and dancing. A balloon return
 * overrides all three while it runs. Update runs the balloon flight if one is under way. Otherwise
 * it feeds the next prize or starts the next dance once the current clip ends. Fever dances pick
 * at random among released dances; previews step through their list in order. Respawn and the
 * balloon flight return to the position, rotation and kinematic flag captured in Start.
 */
using UnityEngine;
using System.Collections.Generic;

//　クマの動作制御
public class KumaActionManager : MonoBehaviour
{
	public enum DanceActions
	{
		Full = 0,		//　全部(エンディング)
		Dance01, Dance02, Dance03, Dance04, Dance05,
		Dance06, Dance07, Dance08, Dance09, Dance10,
		Dance11, Dance12, Dance13, Dance14, Dance15,
		Dance16, Dance17, Dance18, Dance19, Dance20,
		Dance21, Dance22, Dance23, Dance24, Dance25,
	};

	public enum State
	{
		Normal = 0,		//　通常
		Eating,			//　食事
		Dancing,		//　踊り
	};

	/// <summary>
	/// DanceActions has a leading Full entry, so dance index i plays clip i + 1.
	/// </summary>
	const int DANCE_NUM = 25;

	public GameObject	p_Kuma;				//　クマ
	public Transform	p_EatLocator;		//　食べ物を持つ位置
	public float		m_BaloonTime;		//　風船で戻る秒数
	public float		m_BaloonHeight;		//　風船の高さ

	State		m_State;
	GameObject	m_EatingObject;
	/// <summary>
	/// Set once the queue empties after eating, so Wait is played only once.
	/// </summary>
	bool		m_EatFinished;

	/// <summary>
	/// 0-based dance indices, not DanceActions values.
	/// </summary>
	int[]		m_DanceList;
	/// <summary>
	/// Position in m_DanceList of the dance now playing.
	/// </summary>
	int			m_DanceNo;
	bool		m_Fever;
	string		m_DanceClip;

	bool		m_Baloon;
	float		m_BaloonNow;
	Vector3		m_BaloonFrom;

	Vector3		m_StartPosition;
	Quaternion	m_StartRotation;
	/// <summary>
	/// Rigidbody kinematic setting at Start. The balloon forces kinematic on, and Respawn restores
	/// this value.
	/// </summary>
	bool		m_Kinematic;

	void Start()
	{
		m_StartPosition = p_Kuma.transform.position;
		m_StartRotation = p_Kuma.transform.rotation;
		m_Kinematic = p_Kuma.rigidbody.isKinematic;
	}

	void Update()
	{
		if( m_Baloon )
		{
			ExecBaloon();
			// During a balloon flight, eating and dancing do not advance.
			return;
		}
		switch( m_State )
		{
		case State.Eating:
			ExecEat();
			break;
		case State.Dancing:
			// Once the clip ends, the next dance starts on the following frame.
			if( !p_Kuma.animation.IsPlaying( m_DanceClip ) )
			{
				NextDance();
			}
			break;
		}
	}

	public State getState()
	{
		return m_State;
	}

	//　通常モード(戻れたらtrue)
	public bool StartNormalMode()
	{
		deleteEatingObject();
		m_State = State.Normal;
		// During a flight the state still becomes Normal, but Wait waits for Respawn.
		if( m_Baloon )
		{
			return false;
		}
		p_Kuma.animation.Play( "Wait" );
		return true;
	}

	//　食事
	public bool CheckEatMode()
	{
		return m_State == State.Normal && !m_Baloon;
	}

	public void StartEatMode()
	{
		m_State = State.Eating;
		m_EatFinished = false;
	}

	public bool IsEating()
	{
		return m_State == State.Eating;
	}

	public bool IsEatFinished()
	{
		// Finished only when the prize queue is empty and eating has either ended or was never
		// started.
		return !SweetsState.hasPrize() && ( m_State != State.Eating || m_EatFinished );
	}

	public void FinishEatMode()
	{
		if( m_State == State.Eating )
		{
			StartNormalMode();
		}
	}

	public void deleteEatingObject()
	{
		if( m_EatingObject != null )
		{
			Destroy( m_EatingObject );
			m_EatingObject = null;
		}
	}

	void ExecEat()
	{
		// Waits for the Eat clip to end before swapping in the next prize.
		if( p_Kuma.animation.IsPlaying( "Eat" ) )    return;

		deleteEatingObject();
		if( SweetsState.hasPrize() )
		{
			int index = SweetsState.dequeuePrize();
			m_EatingObject = (GameObject)Instantiate( ParameterEditor.getPrizeList()[index].PrizeObject, p_EatLocator.position, p_EatLocator.rotation );
			// Without its rigidbody the held copy is not moved by physics while it is parented to
			// the locator.
			Destroy( m_EatingObject.GetComponent<Rigidbody>() );
			m_EatingObject.name = "eating" + index;		//　Removerに拾われない名前
			m_EatingObject.transform.parent = p_EatLocator;
			m_EatFinished = false;
			p_Kuma.animation.Play( "Eat" );
		}
		else if( !m_EatFinished )
		{
			m_EatFinished = true;
			p_Kuma.animation.Play( "Wait" );
		}
	}

	//　フィーバー
	public bool CheckFeverMode()
	{
		return m_State != State.Dancing;
	}

	public void StartFeverMode()
	{
		// Collects the dances that the all-dances flag or the player level has released. If none
		// are released, dance 0 is used so the list is never empty.
		List<int> open = new List<int>();
		for( int i = 0; i < DANCE_NUM; i++ )
		{
			if( !KumaLvState.isDanceUnlocked( i ) )
			{
				open.Add( i );
			}
		}
		if( open.Count == 0 )
		{
			open.Add( 0 );
		}
		// The first dance is random, and NextDance keeps choosing at random while in fever.
		StartDance( open.ToArray(), Random.Range( 0, open.Count ), true );
	}

	public void FinishFeverMode()
	{
		if( m_State == State.Dancing )
		{
			StartNormalMode();
		}
	}

	//　プレビュー(Fullは全部を順番に)
	public bool CheckPreviewMode()
	{
		return m_State != State.Dancing;
	}

	public void StartPreviewMode( DanceActions dance, int n )
	{
		if( dance == DanceActions.Full )
		{
			// Full lists 0..24 and starts at n. A single dance uses its enum value minus one, so
			// Dance03 plays index 2.
			int[] list = new int[DANCE_NUM];
			for( int i = 0; i < DANCE_NUM; i++ )
			{
				list[i] = i;
			}
			StartDance( list, n, false );
		}
		else
		{
			StartDance( new int[]{ (int)dance - 1 }, 0, false );
		}
	}

	public void FinishPreviewMode()
	{
		// A running fever dance is left alone; only a preview is ended here.
		if( m_State == State.Dancing && !m_Fever )
		{
			StartNormalMode();
		}
	}

	void StartDance( int[] list, int no, bool fever )
	{
		deleteEatingObject();
		// Starting a dance cuts a balloon flight short by snapping back to the start.
		if( m_Baloon )
		{
			Respawn();
		}
		m_DanceList = list;
		m_DanceNo = no;
		m_Fever = fever;
		m_State = State.Dancing;
		PlayDance();
	}

	void NextDance()
	{
		if( m_Fever )
		{
			m_DanceNo = Random.Range( 0, m_DanceList.Length );
		}
		else
		{
			// Previews wrap, so with 25 dances index 24 is followed by 0.
			m_DanceNo = ( m_DanceNo + 1 ) % m_DanceList.Length;
		}
		PlayDance();
	}

	void PlayDance()
	{
		// Index 0 maps to DanceActions.Dance01, and the enum name is used as the clip name.
		m_DanceClip = ( (DanceActions)( m_DanceList[m_DanceNo] + 1 ) ).ToString();
		p_Kuma.animation.Play( m_DanceClip );
		//　裏モード中は保存された速度で踊る
		p_Kuma.animation[m_DanceClip].speed = LvState.getUraModeEnable() ? PlayerPrefs.GetFloat( "URA_DANCE_SPEED", ParameterEditor.getUraModeDanceSpeed()[0] ) : 1.0f;
	}

	//　元の位置に戻す
	public void Respawn()
	{
		m_Baloon = false;
		p_Kuma.transform.position = m_StartPosition;
		p_Kuma.transform.rotation = m_StartRotation;
		p_Kuma.rigidbody.velocity = Vector3.zero;
		p_Kuma.rigidbody.isKinematic = m_Kinematic;
		// Resumes an interrupted dance; otherwise plays Wait.
		if( m_State == State.Dancing )
		{
			PlayDance();
		}
		else
		{
			p_Kuma.animation.Play( "Wait" );
		}
	}

	//　落ちたら風船で戻る
	public void StartBaloonMode()
	{
		// A second fall during a flight is ignored, which keeps the original start point.
		if( m_Baloon )    return;

		m_Baloon = true;
		m_BaloonNow = 0.0f;
		m_BaloonFrom = p_Kuma.transform.position;
		// Kinematic, so physics does not fight the scripted flight.
		p_Kuma.rigidbody.isKinematic = true;
		p_Kuma.animation.Play( "Baloon" );
	}

	void ExecBaloon()
	{
		m_BaloonNow += Time.deltaTime;
		float rate = Mathf.Clamp01( m_BaloonNow / m_BaloonTime );
		Vector3 pos = Vector3.Lerp( m_BaloonFrom, m_StartPosition, rate );
		// The sine arc adds nothing at either end and the full height at the midpoint. At rate 0.5
		// the object is m_BaloonHeight above the straight path.
		pos.y += Mathf.Sin( rate * Mathf.PI ) * m_BaloonHeight;
		p_Kuma.transform.position = pos;
		if( rate >= 1.0f )
		{
			Respawn();
		}
	}
}
