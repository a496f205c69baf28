/*
 * Drives a second camera that films the Kuma model into a render texture shown on a screen object,
 * through a lifecycle of READY, OPEN, FILTER_OPEN, MAIN, FILTER_CLOSE and CLOSE. ReqStart leaves
 * READY, the screen slides forward and a filter animation plays, then MAIN runs camera shots until
 * ReqEnd plays the closing filter and the screen slides back. SetState only queues a change, which
 * LateUpdate applies at the end of the frame, so each frame runs under one state. In MAIN a second
 * state machine chains shots: random blends between anchor points, a fixed cut sequence, and a
 * front shot that ReqComboCamera brings in.
 */
using UnityEngine;

public class KumaCameraCtrl : MonoBehaviour {
	/// <summary>
	/// Lifecycle phases run by Update and LateUpdate; NUM in m_NextState means no change is
	/// pending.
	/// </summary>
	public enum STATE
	{
		READY = 0,
		OPEN,
		FILTER_OPEN,
		MAIN,
		FILTER_CLOSE,
		CLOSE,

		NUM,
	};

	/// <summary>
	/// Shot phases run by ExecMain; passing NUM to NormalCameraSelect rules out no shot.
	/// </summary>
	public enum CAMERA_STATE
	{
		WAIT_00 = 0,
		WAIT_01,

		NORMAL_00,
		NORMAL_01,
		NORMAL_02,
		NORMAL_03,
		NORMAL_04,

		CUT_00,
		CUT_01,
		CUT_02,
		CUT_03,
		CUT_FRONT,

		NUM,
	};
	/// <summary>
	/// Current shot with its remaining and total seconds; SetCameraState sets both times to the
	/// same value, so the blend rate climbs from 0 to 1.
	/// </summary>
	CAMERA_STATE	m_CameraState;
	float			m_CameraTime;
	float			m_CameraTimeMax;
	
	/// <summary>
	/// Start point of the current blend; each shot stores the camera's local position here when it
	/// ends, so the next blend starts where the camera stands.
	/// </summary>
	Vector3			m_KumaCameraPosition;

	/// <summary>
	/// Set by ReqComboCamera. While true, the cut shots recolour the spotlight and CUT_03 starts an
	/// eruption and continues to CUT_FRONT, which clears the flag.
	/// </summary>
	bool m_CameraCutGreatFlag;

	public GameObject	p_KumaRender;
	public GameObject	p_KumaCamera;
	public GameObject	p_Screen;
	public float		KumaWidth;
	public float		KumaHeight;
	public Vector2		LunchPos;
	public Vector2		FeverPos;
	public Vector3		FirstScale;
	public Vector3		ScreenBackPos;
	public Vector3		ScreenFrontPos;

	public  float		KumaCutTime;

	ProductionManager	m_ProductionManager;	//ProfuctionManagerへの参照
	GameObject		m_Kuma;
	SkinnedMeshRenderer m_KumaSkin;

	/// <summary>
	/// Target texture taken from the camera in Start and reattached in ReqStart.
	/// </summary>
	RenderTexture	m_RenderTexture;

	/// <summary>
	/// Child anchors whose local positions are the shot positions.
	/// </summary>
	Transform		m_CameraFront;
	Transform		m_CameraLeftUp;
	Transform		m_CameraLeftDown;
	Transform		m_CameraRightUp;
	Transform		m_CameraRightDown;

	STATE			m_State;
	/// <summary>
	/// Pending state written by SetState and applied in LateUpdate.
	/// </summary>
	STATE			m_NextState;

	GameObject		m_KumaRender;
	GameObject		m_KumaCamera;
	GameObject		m_ScreenFilter;

	/// <summary>
	/// Set in ReqStart: m_Position from LunchPos or FeverPos, m_Scale from KumaWidth and KumaHeight
	/// times the aspect rate.
	/// </summary>
	Vector3			m_Position;
	Vector3			m_Scale;

	/// <summary>
	/// Slide progress shared by ExecOpen, which counts it up to 1, and ExecClose, which counts it
	/// back down to 0.
	/// </summary>
	float			m_Time;
	Rect			m_Rect;

	// Use this for initialization
	void Start () {

		m_State	= STATE.READY;
		// The first MAIN shot is NORMAL_00, a two-second blend toward the front anchor.
		SetCameraState(CAMERA_STATE.NORMAL_00, 2.0f);

		//ProductionManagerへの参照
		m_ProductionManager = GameObject.Find("ProductionManager").GetComponent<ProductionManager>();
		//クマへの参照
		m_Kuma = GameObject.Find("Kuma");
		
		m_KumaRender = p_KumaRender;
		if( m_KumaRender ){
			// The render object stays hidden until ReqStart.
			m_KumaRender.active = false;
		}

		m_KumaCamera 		= p_KumaCamera;
		m_KumaCamera.active	= false;

		// Keep the texture, then detach it so the camera renders into it only between ReqStart and
		// ReqEnd.
		m_RenderTexture = m_KumaCamera.camera.targetTexture;
		m_KumaCamera.camera.targetTexture = null;

		m_ScreenFilter = p_Screen.transform.FindChild("pPlane816").gameObject;

		ScreenEnable(false);

		m_CameraFront		= gameObject.transform.FindChild("CamFront");
		m_CameraLeftUp		= gameObject.transform.FindChild("CamLeftUp");
		m_CameraLeftDown	= gameObject.transform.FindChild("CamLeftDown");
		m_CameraRightUp		= gameObject.transform.FindChild("CamRightUp");
		m_CameraRightDown	= gameObject.transform.FindChild("CamRightDown");
		// The first blend starts from the left-up anchor.
		m_KumaCameraPosition= m_CameraLeftUp.localPosition;

		m_Position			= Vector2.zero;
		m_Scale				= Vector2.zero;

		m_Time				= 0.0f;
		
		m_KumaSkin = GameObject.Find("kuma_body").GetComponent<SkinnedMeshRenderer>();

		m_CameraCutGreatFlag = false;
	}

	/// <summary>
	/// Aim point for every shot: the world position of bone index 6 of the kuma_body skinned mesh,
	/// raised 0.2 units on y.
	/// </summary>
	Vector3 GetKumaPosition()
	{
		Vector3 position = m_KumaSkin.bones[6].position;

		position.y += 0.2f;
		return position;
	}

	/// <summary>
	/// Rotation of the same bone; CUT_FRONT is its only caller.
	/// </summary>
	Quaternion GetKumaRotation()
	{
		return m_KumaSkin.bones[6].rotation;
	}
	
	// Update is called once per frame
	void Update () {
		//WC_L $I=x}}HACF

		switch(m_State){
		case STATE.READY:break;
		case STATE.OPEN:		ExecOpen();break;
		case STATE.FILTER_OPEN:	ExecFilterOpen();break;
		case STATE.MAIN:break;
		case STATE.FILTER_CLOSE:ExecFilterClose();break;
		case STATE.CLOSE:		ExecClose();break;
		}
	}

	void LateUpdate()
	{
		switch(m_State){
		case STATE.MAIN:		ExecMain();break;
		}
		//WC_L $I=x}}HACFWn@Vé»
		if (m_NextState != STATE.NUM) {
			m_State = m_NextState;
			m_NextState = STATE.NUM;
		}
	}

	void SetState(STATE state)
	{
		m_NextState = state;
	}
	
	/// <summary>
	/// Starts a shot lasting time seconds; blending shots use rate = 1 - remaining/total, so a
	/// 2.0-second shot reaches 0.5 after one second.
	/// </summary>
	void SetCameraState(CAMERA_STATE state, float time)
	{
		m_CameraState	= state;
		
		m_CameraTime	= time;
		m_CameraTimeMax	= time;
	}
	
	/// <summary>
	/// Starts only from READY and returns false otherwise. kind 0 places the render object at
	/// LunchPos and kind 1 at FeverPos; any other value keeps the previous position. The render
	/// object starts at zero scale, the camera gets its texture back, the screen is shown and OPEN
	/// is queued.
	/// </summary>
	public bool ReqStart(int kind)
	{
		if( m_State != STATE.READY ){
			return false;
		}

		if( kind == 0 ){
			 m_Position = LunchPos;
		}
		if( kind == 1 ){
			 m_Position = FeverPos;
		}

		Vector2 scale = ResolutionAdjustment.GetAspectRate();

		m_Scale.x = KumaWidth  * scale.x;
		m_Scale.y = KumaHeight * scale.y;

		if( m_KumaRender ){
			
			m_KumaRender.transform.localPosition = m_Position;
			
			m_KumaRender.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);;
			
			m_KumaRender.active = true;

		}

		m_KumaCamera.active = true;

		m_CameraCutGreatFlag = false;

		m_KumaCamera.camera.targetTexture = m_RenderTexture;
		m_KumaCamera.active = true;

		ScreenEnable(true);
		
		SetState(STATE.OPEN);

		return true;
	}

	/// <summary>
	/// Refused while idle or already closing. Otherwise the camera stops rendering into the texture
	/// at once and the closing filter plays; the screen slides back only after that animation ends.
	/// </summary>
	public bool ReqEnd()
	{
		if( m_State == STATE.READY 
		|| m_State == STATE.CLOSE
		|| m_State == STATE.FILTER_CLOSE )
		{
			return false;
		}

		m_KumaCamera.camera.targetTexture = null;
		m_KumaCamera.active = false;

		m_ScreenFilter.animation.Play("ScreenFilterClose");

		SetState(STATE.FILTER_CLOSE);

		return true;
	}

	/// <summary>
	/// Slides the screen from ScreenBackPos to ScreenFrontPos as m_Time goes from 0 to 1 over one
	/// second, clamped at 1. At 1 the opening filter starts and FILTER_OPEN is queued.
	/// </summary>
	public void ExecOpen()
	{
		m_Time += Time.deltaTime;
		if( m_Time >= 1.0f ){
			m_Time = 1.0f;
		}

		p_Screen.transform.position = Vector3.Lerp(ScreenBackPos, ScreenFrontPos, m_Time);

		if (m_Time >= 1.0f) {
			m_ScreenFilter.animation.Play("ScreenFilterOpen");
			SetState(STATE.FILTER_OPEN);
		}
	}
	
	/// <summary>
	/// Waits for the opening filter animation to finish, then sets the camera viewport and enters
	/// MAIN.
	/// </summary>
	public void ExecFilterOpen()
	{
		if( m_ScreenFilter.animation.IsPlaying("ScreenFilterOpen") ){
			return;
		}

		p_KumaCamera.camera.rect = new Rect(0,0, 2, 1);
		
		SetState(STATE.MAIN);
	}


	/// <summary>
	/// Runs one frame of the current shot. Blending shots (WAIT_00 and NORMAL_*) move from
	/// m_KumaCameraPosition to an anchor by rate, and held shots (WAIT_01 and CUT_*) sit on an
	/// anchor. Every shot turns the camera toward the bone point; when its timer reaches zero, the
	/// shot chooses the next one.
	/// </summary>
	public void ExecMain()
	{
		Vector3 position = Vector3.zero;
		Vector3 target = Vector3.zero;
		Quaternion rotation = Quaternion.identity;
		float rate = 0.0f;

		// Clamping at zero lets rate stop at exactly 1 and lets each end test below fire.
		m_CameraTime -= Time.deltaTime;
		if( m_CameraTime <= 0.0f ){
			m_CameraTime = 0.0f;
		}
		
		switch(m_CameraState){
			case CAMERA_STATE.WAIT_00:
				rate = 1.0f - (m_CameraTime / m_CameraTimeMax);

				target = GetKumaPosition();
				m_KumaCamera.transform.localPosition = Vector3.Lerp(m_KumaCameraPosition, m_CameraFront.localPosition, rate);
				m_KumaCamera.transform.localRotation = Quaternion.LookRotation( (target - m_KumaCamera.transform.localPosition) );

				if( m_CameraTime <= 0.0f ){
					// Hold the front view for a random 2 to 10 seconds.
					SetCameraState(CAMERA_STATE.WAIT_01, Random.Range(2.0f, 10.0f));
				}
				break;

				
			case CAMERA_STATE.WAIT_01:
				//ÉJÉÅÉâÇÃè„Å@ñ⁄ê´ÇÒÇΩÇËÇÁÇ¢ì»ëÃÇÃíÜêSÇ≈åƒÇ◊ÇŸÇ¡‚‚ÇƒÇË
				target = GetKumaPosition();

				m_KumaCamera.transform.localPosition = m_CameraFront.localPosition;
				m_KumaCamera.transform.localRotation = Quaternion.LookRotation( (target - m_KumaCamera.transform.localPosition) );

				if( m_CameraTime <= 0.0f ){
					m_KumaCameraPosition = m_KumaCamera.transform.localPosition;
					
					// The integer Random.Range excludes its maximum, so a draw of 0 to 3 picks a
					// normal shot (4 in 5) and a draw of 4 starts the cut sequence (1 in 5).
					if( Random.Range(0, 5) <= 3 ){
						NormalCameraSelect(CAMERA_STATE.NUM);
					}else{
						SetCameraState(CAMERA_STATE.CUT_00, KumaCutTime);
					}
				}
				break;


			case CAMERA_STATE.NORMAL_00:
				rate = 1.0f - (m_CameraTime / m_CameraTimeMax);

				target = GetKumaPosition();
				m_KumaCamera.transform.localPosition = Vector3.Lerp(m_KumaCameraPosition, m_CameraFront.localPosition, rate);
				m_KumaCamera.transform.localRotation = Quaternion.LookRotation( (target - m_KumaCamera.transform.localPosition) );

				if( m_CameraTime <= 0.0f ){
					m_KumaCameraPosition = m_KumaCamera.transform.localPosition;
					// Passing the current shot stops the draw from repeating it.
					NormalCameraSelect(CAMERA_STATE.NORMAL_00);
				}
				break;
				
				
			case CAMERA_STATE.NORMAL_01:
				rate = 1.0f - (m_CameraTime / m_CameraTimeMax);
				
				target = GetKumaPosition();
				m_KumaCamera.transform.localPosition = Vector3.Lerp(m_KumaCameraPosition, m_CameraLeftDown.localPosition, rate);
				m_KumaCamera.transform.localRotation = Quaternion.LookRotation( (target - m_KumaCamera.transform.localPosition) );
				
				if( m_CameraTime <= 0.0f ){
					m_KumaCameraPosition = m_KumaCamera.transform.localPosition;
					NormalCameraSelect(CAMERA_STATE.NORMAL_01);
				}
				break;
				
				
			case CAMERA_STATE.NORMAL_02:
				rate = 1.0f - (m_CameraTime / m_CameraTimeMax);
				
				target = GetKumaPosition();
				m_KumaCamera.transform.localPosition = Vector3.Lerp(m_KumaCameraPosition, m_CameraRightUp.localPosition, rate);
				m_KumaCamera.transform.localRotation = Quaternion.LookRotation( (target - m_KumaCamera.transform.localPosition) );

				if( m_CameraTime <= 0.0f ){
					m_KumaCameraPosition = m_KumaCamera.transform.localPosition;
					NormalCameraSelect(CAMERA_STATE.NORMAL_02);
				}
				break;
				
				
			case CAMERA_STATE.NORMAL_03:
				rate = 1.0f - (m_CameraTime / m_CameraTimeMax);
				
				target = GetKumaPosition();
				m_KumaCamera.transform.localPosition = Vector3.Lerp(m_KumaCameraPosition, m_CameraRightDown.localPosition, rate);
				m_KumaCamera.transform.localRotation = Quaternion.LookRotation( (target - m_KumaCamera.transform.localPosition) );
				
				if( m_CameraTime <= 0.0f ){
					m_KumaCameraPosition = m_KumaCamera.transform.localPosition;
					NormalCameraSelect(CAMERA_STATE.NORMAL_03);
				}
				break;
				
				
			case CAMERA_STATE.NORMAL_04:
				rate = 1.0f - (m_CameraTime / m_CameraTimeMax);
				
				target = GetKumaPosition();
				m_KumaCamera.transform.localPosition = Vector3.Lerp(m_KumaCameraPosition, m_CameraFront.localPosition, rate);
				m_KumaCamera.transform.localRotation = Quaternion.LookRotation( (target - m_KumaCamera.transform.localPosition) );
				
				if( m_CameraTime <= 0.0f ){
					m_KumaCameraPosition = m_KumaCamera.transform.localPosition;
					NormalCameraSelect(CAMERA_STATE.NORMAL_04);
				}
				break;

			// CUT_00 to CUT_03 hold the left-down, right-down, left-up and right-up anchors for
			// KumaCutTime each; with the combo flag set, each one also sets a spotlight colour.
			case CAMERA_STATE.CUT_00:
                if( m_CameraCutGreatFlag ){
                    m_ProductionManager.SetSpotLightColor(false, Color.red);
                }

				target = GetKumaPosition();

				m_KumaCamera.transform.localPosition = m_CameraLeftDown.localPosition;
				m_KumaCamera.transform.localRotation = Quaternion.LookRotation( (target - m_KumaCamera.transform.localPosition) );

				if( m_CameraTime <= 0.0f ){
					m_KumaCameraPosition = m_KumaCamera.transform.localPosition;
					SetCameraState(CAMERA_STATE.CUT_01, KumaCutTime);
				}
				break;


			case CAMERA_STATE.CUT_01:
                if( m_CameraCutGreatFlag ){
					m_ProductionManager.SetSpotLightColor(false, Color.green);
				}
				
				target = GetKumaPosition();
				
				m_KumaCamera.transform.localPosition = m_CameraRightDown.localPosition;
				m_KumaCamera.transform.localRotation = Quaternion.LookRotation( (target - m_KumaCamera.transform.localPosition) );
				
				if( m_CameraTime <= 0.0f ){
					m_KumaCameraPosition = m_KumaCamera.transform.localPosition;
					SetCameraState(CAMERA_STATE.CUT_02, KumaCutTime);
				}
				break;


			case CAMERA_STATE.CUT_02:
                if( m_CameraCutGreatFlag ){
					m_ProductionManager.SetSpotLightColor(false, Color.blue);
				}
				
				target = GetKumaPosition();
				
				m_KumaCamera.transform.localPosition = m_CameraLeftUp.localPosition;
				m_KumaCamera.transform.localRotation = Quaternion.LookRotation( (target - m_KumaCamera.transform.localPosition) );
				
				if( m_CameraTime <= 0.0f ){
					m_KumaCameraPosition = m_KumaCamera.transform.localPosition;
					SetCameraState(CAMERA_STATE.CUT_03, KumaCutTime);
				}
				break;


			case CAMERA_STATE.CUT_03:
                if( m_CameraCutGreatFlag ){
					m_ProductionManager.SetSpotLightColor(false, Color.cyan);
				}
				
				target = GetKumaPosition();
				
				m_KumaCamera.transform.localPosition = m_CameraRightUp.localPosition;
				m_KumaCamera.transform.localRotation = Quaternion.LookRotation( (target - m_KumaCamera.transform.localPosition) );
				
				// Without the combo flag the sequence returns to WAIT_00; with it, an eruption
				// starts at the Kuma object and the front shot follows.
				if( m_CameraTime <= 0.0f ){
                    if( m_CameraCutGreatFlag ){
					    //エフェクトかまして
					    m_ProductionManager.StartEruption( m_Kuma.transform.position );
                    }
					m_KumaCameraPosition = m_KumaCamera.transform.localPosition;

                    if( m_CameraCutGreatFlag ){
					    SetCameraState(CAMERA_STATE.CUT_FRONT, KumaCutTime);
                    }else{
                        SetCameraState(CAMERA_STATE.WAIT_00, 2.0f);
                    }
				}
				break;

			case CAMERA_STATE.CUT_FRONT:
                if( m_CameraCutGreatFlag ){
                    m_ProductionManager.SetSpotLightColor(false, Color.magenta);
                }

				target = GetKumaPosition();
				rotation = GetKumaRotation();

				// Dropping the bone's x rotation keeps the front offset level with the aim point.
				Vector3 euler = rotation.eulerAngles;
				euler.x = 0.0f;
				rotation = Quaternion.Euler(euler);

				// The camera sits 4 units along the bone's levelled forward direction and looks
				// back at the aim point.
				position = target + (rotation * (Vector3.forward * 4.0f));

				m_KumaCamera.transform.localPosition = position;
				m_KumaCamera.transform.localRotation = Quaternion.LookRotation( (target - m_KumaCamera.transform.localPosition) );

				if( m_CameraTime <= 0.0f ){
                    // Ending the front shot sends white with true to the spotlight and clears the
                    // combo flag.
                    m_ProductionManager.SetSpotLightColor(true, Color.white);
                    m_CameraCutGreatFlag = false;
					m_KumaCameraPosition = m_KumaCamera.transform.localPosition;
					SetCameraState(CAMERA_STATE.WAIT_00, 2.0f);
				}
				break;
		}
	}
	
	/// <summary>
	/// Interpolates position and rotation by 1 - time/m_time and returns true once time reaches
	/// zero, recording the camera position as the next blend start.
	/// </summary>
	bool CameraMove(Vector3 n_pos, Vector3 p_pos, Quaternion n_rot, Quaternion p_rot, float time, float m_time, ref Vector3 pos, ref Quaternion rot)
	{
		float rate = 1.0f - (time / m_time);
		
		pos = Vector3.Lerp(n_pos, p_pos, rate);
		rot = Quaternion.Lerp(n_rot, p_rot, rate);
		
		if( time <= 0.0f ){
			m_KumaCameraPosition = m_KumaCamera.transform.localPosition;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Waits for the closing filter animation before the screen slides back.
	/// </summary>
	public void ExecFilterClose()
	{
		if( m_ScreenFilter.animation.IsPlaying("ScreenFilterClose") ){
			return;
		}

		SetState(STATE.CLOSE);
	}

	/// <summary>
	/// Counts m_Time down from the 1 left by ExecOpen, so the screen retraces the opening slide in
	/// one second. At zero the screen, render object and camera are hidden and READY is queued.
	/// </summary>
	public void ExecClose()
	{
		m_Time -= Time.deltaTime;
		if( m_Time <= 0.0f ){
			m_Time = 0.0f;
		}
		
		p_Screen.transform.position = Vector3.Lerp(ScreenBackPos, ScreenFrontPos, m_Time);

		if (m_Time <= 0.0f) {
			ScreenEnable(false);
			
			if( m_KumaRender ){
				m_KumaRender.active = false;
			}
			m_KumaCamera.active = false;
			SetState(STATE.READY);
		}
	}
	
	/// <summary>
	/// True only while shots are running.
	/// </summary>
	public bool IsMain()
	{
		if( m_State == KumaCameraCtrl.STATE.MAIN ){
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Sets the activation flag of each direct child of the screen, then of the screen itself.
	/// </summary>
	public void ScreenEnable(bool act)
	{
		Transform t;
		
		for(int i = 0; i < p_Screen.transform.GetChildCount(); i++){
			t = p_Screen.transform.GetChild(i);
			if( t ){
				t.gameObject.active = act;
			}
		}
		
		p_Screen.active = act;
	}

	/// <summary>
	/// Draws 0 to 5. A draw of 0 to 4 picks NORMAL_00 to NORMAL_04 unless that equals the shot
	/// passed in; a 5 or a repeat picks WAIT_00. Every pick lasts 2 seconds. For example, a draw of
	/// 2 coming from NORMAL_02 gives WAIT_00.
	/// </summary>
	void NormalCameraSelect(CAMERA_STATE state)
	{
		int select = Random.Range(0, 6);

		if( select == 0 && state != CAMERA_STATE.NORMAL_00 ){
			SetCameraState(CAMERA_STATE.NORMAL_00, 2.0f);
		}else if( select == 1 && state != CAMERA_STATE.NORMAL_01 ){
			SetCameraState(CAMERA_STATE.NORMAL_01, 2.0f);
		}else if( select == 2 && state != CAMERA_STATE.NORMAL_02 ){
			SetCameraState(CAMERA_STATE.NORMAL_02, 2.0f);
		}else if( select == 3 && state != CAMERA_STATE.NORMAL_03 ){
			SetCameraState(CAMERA_STATE.NORMAL_03, 2.0f);
		}else if( select == 4 && state != CAMERA_STATE.NORMAL_04 ){
			SetCameraState(CAMERA_STATE.NORMAL_04, 2.0f);
		}else{
			SetCameraState(CAMERA_STATE.WAIT_00, 2.0f);
		}
	}

    /// <summary>
    /// Jumps straight into the cut sequence with the combo flag set, whatever shot is running. It
    /// does not check m_State, so outside MAIN the sequence starts when MAIN next runs.
    /// </summary>
    public void ReqComboCamera()
    {
        m_CameraCutGreatFlag = true;

        SetCameraState(KumaCameraCtrl.CAMERA_STATE.CUT_00, KumaCutTime);
    }

}
