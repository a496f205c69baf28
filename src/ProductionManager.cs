/*
 * Drives the fever light show as a state machine stepped once per Update. READY idles until
 * ReqStart moves it to START; the ambient light then fades from the normal to the fever colour,
 * the spot light and its line renderer grow in, an eruption fires at the Kuma object, and the
 * requested FEVER state runs. ReqEnd reverses this through END, END_SPOTLIGHT and END_AMBIENT back
 * to READY, restoring the home music. Fades advance by m_DeltaRate, so their speed follows elapsed
 * time. Start instantiates the light and particle prefabs and looks up the "Kuma" and
 * "SoundManager" objects that the state methods use later.
 */
using UnityEngine;

public class ProductionManager : MonoBehaviour
{
	//State.
	public enum STATE
	{
		NONE = 0,
		READY,
		START,
		START_AMBIENT,
		START_SPOTLIGHT,
		END,
		END_SPOTLIGHT,
		END_AMBIENT,
		/// <summary>
		/// FEVER01 to FEVER04 are the only targets ReqStart accepts.
		/// </summary>
		FEVER01,
		FEVER02,
		FEVER03,
		FEVER04,
		NUM,
	}
	
	//Prefab.
	public GameObject p_DirectionalLight;
	public GameObject p_ProjectorShadow;
	public GameObject p_SpotLight;
	public GameObject p_SpotLineRender;
	public GameObject p_ParticleEruption;
	public GameObject p_ParticleDragOn;
	public GameObject p_BombSound;

	/// <summary>
	/// Added to m_SpotLightAlpha per frame unit, on a 0 to 255 scale.
	/// </summary>
	public float  m_SpotLightAlphaSpeed;
	public Color  m_LightColor;

	/// <summary>
	/// Written to RenderSettings.ambientLight every frame, in every state.
	/// </summary>
	public Color  m_AmbientLightColor;
	public Color  m_AmbientNormal;
	public Color  m_AmbientFever;
	public float  m_SpotLightAngle;
	/// <summary>
	/// Fade progress from 0 (normal) to 1 (fever); Awake resets it to 0, so any inspector value is
	/// replaced.
	/// </summary>
	public float  m_AmbientLightTime;
	public float  m_AmbientLightSpeed;

	GameObject		m_DirectionalLight;
	GameObject		m_ProjectorShadow;
	GameObject		m_SpotLight;
	GameObject		m_SpotLineRender;
	
	SpotLightCtrl	m_SpotLightCtrl;
	SpotLineRenderCtrl	m_SpotLineRenderCtrl;
	
	GameObject		m_ParticleEruption;
	GameObject		m_ParticleDragOn;
	
	GameObject		m_Kuma;

	SoundManager	m_SoundManager;

	/// <summary>
	/// Only y changes, growing by 5 per frame unit while the spot light runs.
	/// </summary>
	Vector3			m_SpotLightRotate;
	float			m_SpotLightAlpha;
	
	STATE			m_State;
	/// <summary>
	/// Fever state entered once the spot light is fully open; set by ReqStart.
	/// </summary>
	STATE			m_StateNextFever;

	float			m_DeltaRate;	//経過秒数でスピードを管理.
	
	void Awake()
	{
		m_State		= STATE.READY;
		m_StateNextFever = STATE.NONE;
		
		m_AmbientLightTime = 0.0f;

		m_DeltaRate = 0.0f;
		m_SpotLightAlpha = 0.0f;
	}

	void Start ()
	{
		//Start.
		m_AmbientLightColor = m_AmbientNormal;
		
		// The directional light is created but no reference to it is kept.
		GameObject.Instantiate (p_DirectionalLight);
		m_SpotLight = (GameObject)GameObject.Instantiate (p_SpotLight);
		m_SpotLineRender = (GameObject)GameObject.Instantiate (p_SpotLineRender);
		m_ParticleEruption = (GameObject)GameObject.Instantiate (p_ParticleEruption);
		m_ParticleDragOn = (GameObject)GameObject.Instantiate (p_ParticleDragOn);
		
		m_SpotLightCtrl = m_SpotLight.GetComponent< SpotLightCtrl >();
		m_SpotLineRenderCtrl  = m_SpotLineRender.GetComponent< SpotLineRenderCtrl >();
		
		// May be null; ExecSpotLight skips its work when it is.
		m_Kuma = GameObject.Find( "Kuma" );

		GameObject soundManager = GameObject.Find( "SoundManager" );
		m_SoundManager 			= soundManager.GetComponent< SoundManager >();

		m_SpotLightRotate		= Vector3.zero;

		m_SoundManager.PlayBGM( (int)SoundManager.BGM.HOME );


	}
	
	void Update ()
	{

		//カメラが動いていないときは動かさない.
		if( Time.timeScale <= 0.0f ){
			return;
		}
		
		// Scales every fade and rotation step below.
		m_DeltaRate = Util.GetFrameRate( Time.deltaTime );
		
		RenderSettings.ambientLight = m_AmbientLightColor;
		
		// READY and any state without a handler do nothing here.
		switch( m_State ){
		case STATE.READY: break;
		case STATE.START:			 ExecStart();				break;
		case STATE.START_AMBIENT:	 ExecStartAmbient();		break;
		case STATE.START_SPOTLIGHT:	 ExecStartSpotLight();		break;
		case STATE.FEVER01:			 ExecFever01();				break;
		case STATE.FEVER02:			 ExecFever02();				break;
		case STATE.FEVER03:			 ExecFever03();				break;
		case STATE.FEVER04:			 ExecFever04();				break;
		case STATE.END:				 ExecEnd();					break;
		case STATE.END_SPOTLIGHT:	 ExecEndSpotLight();		break;
		case STATE.END_AMBIENT:		 ExecEndAmbient();			break;
		default: break;
		}
	}
	
	void OnGUI()
	{
		// The debug buttons are drawn only outside release builds.
		if (Property.release == true)
		{
			return ;
		}
		int btnSize = 60;
		int vx = Screen.width  - btnSize;
		int vy = Screen.height - btnSize;
		
		if (GUI.Button( new Rect( vx, 0 + vy, btnSize, btnSize ), "FEVER " ) ) {
			Vector3 pos = new Vector3();
			pos.x = 0.0f;
			pos.y = 0.0f;
			GameStateManager.getInstance().SetFeverCoin( pos, true );
			// Adds a very large hunger amount along with the fever coin to force a fever.
			HungryState.addHungryPoint(1000000000.0f);
		}

		if (Property.reset == true && GUI.Button(new Rect(vx, vy - btnSize * 1, btnSize, btnSize), "NEXT" ) )
		{
			LvState.addNowPoint();
		}
		if (GUI.Button(new Rect(vx, vy - btnSize * 2, btnSize, btnSize), "ALL D" ) )
		{
			KumaLvState.unlockAllDance();
		}
		if (GUI.Button(new Rect(vx, vy - btnSize * 3, btnSize, btnSize), "ALL P" ) )
		{
			for (int i = 0; i < SweetsState.MAX_SWEETS_NUM; ++i)
			{
				SweetsState.addSweetsNum(i, 1);
			}
		}
		if (GUI.Button(new Rect(vx - btnSize, vy, btnSize, btnSize), "FCANDY" ) )
		{
			for (int i = 0; i < 60; ++i)
			{
				PurchasedItemState.addFeverCandyNum(1);
			}
		}
		if (GUI.Button(new Rect(vx - btnSize, vy - btnSize * 1, btnSize, btnSize), "RESET" ) )
		{
			// PlayerPrefs.DeleteAll and Application.Quit run on the first pass; later passes
			// repeat the same calls.
			for (int i = 0; i < 60; ++i)
			{
				PlayerPrefs.DeleteAll(); //For TEST
				Application.Quit();
			}
		}
		if (GUI.Button(new Rect(vx - btnSize, vy - btnSize * 2, btnSize, btnSize), "SP FR" ) )
		{
			for (int i = 0; i < 60; ++i)
			{
				GameObject.Find("ItemShop").GetComponent<ItemShop>().buyItem("jp.brarovik.dance.spfr");
			}
		}
		if (GUI.Button(new Rect(vx - btnSize, vy - btnSize * 3, btnSize, btnSize), "SP FL" ) )
		{
			for (int i = 0; i < 60; ++i)
			{
				GameObject.Find("ItemShop").GetComponent<ItemShop>().buyItem("jp.brarovik.dance.spfl");
			}
		}
		if (GUI.Button(new Rect(vx - btnSize, vy - btnSize * 4, btnSize, btnSize), "SP BR" ) )
		{
			for (int i = 0; i < 60; ++i)
			{
				GameObject.Find("ItemShop").GetComponent<ItemShop>().buyItem("jp.brarovik.dance.spbr");
			}
		}
		if (GUI.Button(new Rect(vx - btnSize, vy - btnSize * 5, btnSize, btnSize), "SP BL" ) )
		{
			for (int i = 0; i < 60; ++i)
			{
				GameObject.Find("ItemShop").GetComponent<ItemShop>().buyItem("jp.brarovik.dance.spbl");
			}
		}
		if (GUI.Button(new Rect(vx, vy - btnSize * 4, btnSize, btnSize), "EXIT" ) )
		{
			// Switches to release mode at runtime, which also hides these buttons from the next
			// frame on.
			Property.release = true;
			Property.init();
		}
		if (GUI.Button(new Rect(vx, vy - btnSize * 5, btnSize, btnSize), "AUTO" ) )
		{
			Property.auto = true;
			Property.init();
		}
		if (GUI.Button(new Rect(vx, vy - btnSize * 6, btnSize, btnSize), "CMP" ) )
		{
			GameStateManager.getInstance().ReqEnding();
		}
		if (GUI.Button(new Rect(vx - btnSize, vy - btnSize * 6, btnSize, btnSize), "URA S" ) )
		{
			// Writes fixed point and level values under the versioned save keys, grants one of
			// every sweet, then saves.
			PlayerPrefs.SetInt(Property.SaveVersion() + "point", 141130);
			PlayerPrefs.SetInt(Property.SaveVersion() + "lv", 419);
			for (int i = 0; i < SweetsState.MAX_SWEETS_NUM; ++i)
			{
				SweetsState.addSweetsNum(i, 1);
			}
			PlayerPrefs.Save();
		}
		if (GUI.Button(new Rect(vx - btnSize, vy - btnSize * 7, btnSize, btnSize), "URA F" ) )
		{
			PlayerPrefs.SetInt(Property.SaveVersion() + "point", 328330);
			PlayerPrefs.SetInt(Property.SaveVersion() + "lv", 599);
			for (int i = 0; i < SweetsState.MAX_SWEETS_NUM; ++i)
			{
				SweetsState.addSweetsNum(i, 1);
			}
			PlayerPrefs.Save();
		}
	}

	public Vector3 GetLightPosition()
	{
		return m_SpotLight.transform.position;
	}
	
	void ExecStart()
	{
		// START lasts one frame and only hands over to the ambient fade.
		SetState( STATE.START_AMBIENT );
	}

	void ExecStartAmbient()
	{
		// With speed 0.02 and a delta rate of 1, the fade takes 50 frames to reach 1.
		m_AmbientLightTime += m_AmbientLightSpeed * m_DeltaRate;
		if( m_AmbientLightTime >= 1.0f ){
			m_AmbientLightTime = 1.0f;
		}
		
		m_AmbientLightColor = Color.Lerp( m_AmbientNormal, m_AmbientFever, m_AmbientLightTime );
		
		// When the ambient fade completes, the spot light and line are enabled at zero alpha and
		// zero angle, so they grow in from nothing.
		if( m_AmbientLightTime >= 1.0f ){
			m_SpotLineRenderCtrl.SetColor( m_LightColor );
			m_SpotLineRenderCtrl.SetAlpha( 0.0f );
			m_SpotLineRenderCtrl.SetEnable( true );
			m_SpotLightCtrl.SetColor( m_LightColor );
			m_SpotLightCtrl.SetSpotAngle( 0.0f );
			m_SpotLightCtrl.SetEnable( true );
			
			SetState( STATE.START_SPOTLIGHT );
		}
			
	}
	
	void ExecStartSpotLight()
	{
		ExecSpotLight();
		
		// With speed 5 and a delta rate of 1, alpha reaches 255 in 51 frames.
		m_SpotLightAlpha += m_SpotLightAlphaSpeed * m_DeltaRate;
		if( m_SpotLightAlpha >= 255.0f ){
			m_SpotLightAlpha = 255.0f;
		}
		
		float  alpha = m_SpotLightAlpha / 255.0f;
		m_SpotLineRenderCtrl.SetAlpha ( alpha );
		// The cone opens in step with the line; at alpha 0.5 it is half of m_SpotLightAngle.
		m_SpotLightCtrl.SetSpotAngle( alpha * m_SpotLightAngle );
		            					
		if( m_SpotLightAlpha >= 255.0f ){
			// The eruption fires once, on the frame the spot light is fully open.
			StartEruption(m_Kuma.transform.position);

			SetState( m_StateNextFever );
		}
	}
	
	void ExecFever01()
	{
		// FEVER01 emits drag particles at the Kuma object's position every frame.
		m_ParticleDragOn.transform.position = m_Kuma.transform.position;
		m_ParticleDragOn.particleEmitter.Emit();
		
		ExecSpotLight();
	}
	
	void ExecFever02()
	{
	}
	
	void ExecFever03()
	{
	}
	
	void ExecFever04()
	{
	}
	
	void ExecEnd()
	{
		// Because def is true, the colour is reset to m_LightColor and Color.white is ignored.
		SetSpotLightColor(true, Color.white);
		SetState( STATE.END_SPOTLIGHT );
	}

	void ExecEndSpotLight()
	{
		m_SpotLightAlpha -= m_SpotLightAlphaSpeed * m_DeltaRate;
		if( m_SpotLightAlpha <= 0.0f ){
			m_SpotLightAlpha = 0.0f;
		}
		
		float alpha = 0.0f;
		// Guards the division so that alpha is exactly 0 once the fade is done.
		if( m_SpotLightAlpha != 0.0f ){
			alpha = m_SpotLightAlpha / 255.0f;
		}
		
		m_SpotLineRenderCtrl.SetAlpha ( alpha );
		m_SpotLightCtrl.SetSpotAngle( alpha * m_SpotLightAngle );
		
		if( m_SpotLightAlpha <= 0.0f ){
			m_SpotLightAlpha = 0.0f;
			SetState( STATE.END_AMBIENT );
		}
	}
	
	void ExecEndAmbient()
	{
		m_AmbientLightTime -= m_AmbientLightSpeed * m_DeltaRate;
		if( m_AmbientLightTime <= 0.0f ){
			m_AmbientLightTime = 0.0f;
		}
		
		// Time 0.25 here gives a colour 75% of the way from fever to normal.
		m_AmbientLightColor = Color.Lerp( m_AmbientFever, m_AmbientNormal, 1.0f - m_AmbientLightTime );
		
		if( m_AmbientLightTime <= 0.0f ){
			m_AmbientLightTime = 0.0f;
			m_SpotLineRenderCtrl.SetEnable( false );
			m_SpotLightCtrl.SetEnable( false );

			// Home music is restarted before returning to READY.
			m_SoundManager.PlayBGM( (int)SoundManager.BGM.HOME );
			SetState( STATE.READY );
		}
	}
	
	void ExecSpotLight()
	{

		if( m_Kuma ){
			Vector3  kumaPos = m_Kuma.transform.position;
			
			m_SpotLightRotate.y += 5.0f * m_DeltaRate;
			
			if(  m_SpotLineRenderCtrl != null ){
				// The target sits 2 units in front of Kuma on z, for both the line and the light.
				kumaPos.z -= 2.0f;
				m_SpotLineRenderCtrl.SetTargetPosition( kumaPos );
				m_SpotLineRenderCtrl.SetRotate( m_SpotLightRotate );
			}
			
			if( m_SpotLightCtrl != null ){
				m_SpotLightCtrl.SetTargetPosition( kumaPos );
				// The spot light's source follows the line renderer object so that the two stay
				// aligned.
				m_SpotLightCtrl.SetBasePosition( m_SpotLineRender.transform.position );
			}
		}
	}
	
	bool SetState( STATE state )
	{
		// Returns false without change when the state is already current.
		if( m_State == state ){ return false; }

		m_State = state;
		return true;
	}
	
	public bool ReqStart( STATE state )
	{
		// A start is accepted only from READY and only toward a fever state.
		if( m_State != STATE.READY ){ return false; }
		if( !IsFever( state )      ){ return false; }
		
		m_State				= STATE.START;
		m_StateNextFever	= state;
		
		return true;
	}
	
	public bool ReqEnd()
	{
		// End is refused only in READY, so it can cut into a start fade midway and jump straight
		// to END.
		if( IsEnd() ){ return false; }
			
		m_State = STATE.END;
		
		return true;
	}

	public bool IsFever()
	{
		return IsFever( m_State );
	}
	
	private bool IsFever( STATE state )
	{
		if( state != STATE.FEVER01 &&
			state != STATE.FEVER02 &&
			state != STATE.FEVER03 &&
			state != STATE.FEVER04 ){
			return false;
		}
		
		return true;
	}
	
	public bool IsEnd()
	{
		if( m_State == STATE.READY ){
			return true;
		}
		return false;
	}

	/// <summary>
	/// Plays the bomb sound and eruption particles, then vibrates unless the versioned
	/// vibration-mute key holds a non-zero value.
	/// </summary>
	public void StartEruption(Vector3 pos)
	{
		if (p_BombSound != null)
		{
			GameObject.Instantiate (p_BombSound);
		}
		if( m_ParticleEruption != null ){
			m_ParticleEruption.transform.position = pos;
			m_ParticleEruption.particleEmitter.Emit();
		}
		if( PlayerPrefs.GetInt(Property.SaveVersion() + "SOUND_VIBE_MUTE", 0) == 0 ){
			Handheld.Vibrate();
		}
	}

	public void SetSpotLightColor( bool def, Color col )
	{
		if( def ){
			m_SpotLineRenderCtrl.SetColor( m_LightColor );
			m_SpotLightCtrl.SetColor( m_LightColor );
		}
		else {
			m_SpotLineRenderCtrl.SetColor( col );
			m_SpotLightCtrl.SetColor( col );
		}
	}
}
