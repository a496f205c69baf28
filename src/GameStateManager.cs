/*
 * Scene-level singleton that initialises the static game state in Awake and builds cMainGameState
 * in Start. It then drives that state from Update and LateUpdate. A state requested with
 * SetNextState takes effect at the start of the next Update. Pausing and resuming set
 * Time.timeScale, and the other public methods pass through to cMainGameState.
 */
using UnityEngine;

//　ゲーム全体の管理
public class GameStateManager : MonoBehaviour
{
	public enum STATE
	{
		MAIN,		//　ゲーム中
		PRIZE,		//　メニュー表示中
	};

	/// <summary>
	/// Set in Awake; getInstance returns null before that.
	/// </summary>
	private static GameStateManager sInstance;

	public cMainGameState		m_MainGameState;
	public KumaActionManager	p_KumaActionManager;
	public GameObject			p_ParticleBigHit;
	public GameObject			p_SoundBigHit;
	public GameObject			p_SoundRegister;

	STATE m_State;
	STATE m_NextState;

	public static GameStateManager getInstance()
	{
		return sInstance;
	}

	void Awake()
	{
		sInstance = this;
		m_State = STATE.MAIN;
		m_NextState = STATE.MAIN;

		//　状態の初期化(ParameterEditorの後)
		PurchasedItemState.init();
		LvState.init();
		SweetsState.init();
		// HungryState.init clamps against getHungryMax, which reads LvState.getLv, so LvState is
		// initialised first.
		HungryState.init();
		CoinState.init();
		KumaLvState.init();
	}

	void Start()
	{
		p_KumaActionManager = GameObject.Find( "KumaAction" ).GetComponent<KumaActionManager>();

		m_MainGameState = new cMainGameState();
		m_MainGameState.p_ParticleBigHit = p_ParticleBigHit;
		m_MainGameState.p_SoundBigHit = p_SoundBigHit;
		m_MainGameState.p_SoundRegister = p_SoundRegister;
		m_MainGameState.Initialize();

		GUIController.ShowRule();
		// Start leaves time running at normal speed.
		resumeGame();
	}

	void Update()
	{
		// Applying the request here keeps GetState unchanged for the rest of the frame.
		m_State = m_NextState;

		if( LvState.getUraModeLvupFlag() )
		{
			GUIController.SetMessage( MESSAGETYPE.URAMODELVUP );
		}

		m_MainGameState.Update();
	}

	void LateUpdate()
	{
		m_MainGameState.LateUpdate();
	}

	public STATE GetState()
	{
		return m_State;
	}

	//　次のUpdateで切り替え
	public void SetNextState( STATE state )
	{
		m_NextState = state;
	}

	public void pauseGame()
	{
		Time.timeScale = 0.0f;
	}

	public void resumeGame()
	{
		Time.timeScale = 1.0f;
	}

	public bool SetFeverCoin( Vector3 pos, bool force )
	{
		return m_MainGameState.SetFeverCoin( pos, force );
	}

	public int GetFeverCount()
	{
		return m_MainGameState.GetFeverCount();
	}

	public bool IsPreview()
	{
		return m_MainGameState.IsPreView();
	}

	public void ReqPreView( KumaActionManager.DanceActions danceID )
	{
		m_MainGameState.ReqPreView( danceID );
	}

	public bool ReqEnding()
	{
		return m_MainGameState.StartEnding();
	}
}
