/*
 * Drives the main game as a step machine. Update runs normal play, eating, the fever steps and the
 * ending spawn loop, and LateUpdate runs the preview steps and the ending camera blends. The
 * object sits in WAIT, which neither loop handles, until Initialize finds the scene objects and
 * switches to NORMAL. Other code drives it through SetFeverCoin, ReqPreView, StartEnding and
 * FinishEnding; each sets a flag or a step that later frames act on. Fever runs FEVER_READY
 * through FEVER in order, each step waiting on another manager, and a pending preview request can
 * break out of any of them.
 */
using UnityEngine;

//　基本制御
public class cMainGameState
	{
		public enum STATE : int
			{
				WAIT = 0,			//　待機
				INITIALIZE,			//　初期化中
				NORMAL,				//　通常
				LUNCH,				//　エサ食事
				FEVER_READY,		//　一撃寸前(幕が閉じるときまで)
				FEVER_KUMA,			//　一撃寸前(踊るクマ)
				FEVER_PRODUCT,		//　一撃寸前(演出)
				FEVER_CAMERA,		//　一撃寸前(カメラ変更)
				FEVER,				//　一撃中(カメラそのまま)
				FEVER_END,			//　一撃終盤
				PREVIEW_READY,		//　プレビュー演出
				PREVIEW,			//　プレビュー演出
				PREVIEW_END,		//　プレビュー演出
				ENDING_READY,		//  エンディング演出
				ENDING,				//　エンディング中
				ENDING_END,			//  エンディング演出
				NUM,				//　STEP_MAX
			};

		/// <summary>
		/// Current step. A step does nothing unless it appears in the matching switch of Update or
		/// LateUpdate.
		/// </summary>
		STATE m_State;
		KumaActionManager	m_KumaAction;
		ProductionManager	m_ProductionManager;
		WallManager			m_WallManager;
		HungryTimer			m_HungryTimer;
		KumaCameraCtrl		m_KumaCameraCtrl;
		FeelingManager      m_FeelingMan;
		SoundManager		m_SoundMan;
		/// <summary>
		/// Set by SetFeverCoin outside fever and read by CheckFever. ExecNormal and ExecLunch clear
		/// it whenever they get past the fever check without starting a fever, so it lasts about
		/// one tick.
		/// </summary>
		bool				m_FeverCoinFlg;
		/// <summary>
		/// Extra rounds won by successful rolls during fever; ExecFever spends one each time hunger
		/// empties.
		/// </summary>
		int					m_FeverCoin;
		int					m_FeverCount;
		/// <summary>
		/// Grows with each roll and each extra round, and it divides the success rate, so later
		/// rolls succeed less often.
		/// </summary>
		int					m_FeverSelectCount;
		public GameObject   p_ParticleBigHit;
		public GameObject   p_SoundBigHit;

		public GameObject   p_SoundRegister; // 裏モード通知用音源
		
		float	m_PreViewCameraTime;
		GameObject 			m_MainCamera;
		GameObject 			m_GameCamera;
		GameObject			m_ParticleBigHit;
		GameObject 			m_PreViewCamera;
		Vector3 			m_EndingCameraPosition;
		Vector3 			m_EndingCameraRotation;
		/// <summary>
		/// Seconds into the 2-second ending camera blend; ExecEndingReady counts it up and
		/// ExecEndingEnd counts it back down to 0.
		/// </summary>
		float				m_EndingCameraTime;
		float				m_EndingNowTime;
		int					m_EndingPrizeIndex;
		/// <summary>
		/// Seconds since the last ending spawn.
		/// </summary>
		float				m_EndingSpawn;

		/// <summary>
		/// Set by EndFever; ExecNormal calls GoReview 10 seconds later.
		/// </summary>
		System.DateTime		m_ReviewTime;
		bool				m_ReviewFlag;
		/// <summary>
		/// Set when the ending finishes while URA_MODE is unset; ExecNormal activates the mode 5
		/// seconds later.
		/// </summary>
		System.DateTime		m_UraModeOpenTime;
		bool				m_UraModeOpenFlag;

		/// <summary>
		/// Pending preview request. It stays set until StarPreView succeeds, and its dance is reset
		/// once the preview camera has returned.
		/// </summary>
		bool				m_ReqPreViewFlg;
		KumaActionManager.DanceActions	m_ReqDanceID;

		SpeakerCtrl			m_SpeakerCtrl;
		Spawner m_Spawner;

		public cMainGameState()
			{
				// WAIT appears in neither Update nor LateUpdate, so nothing runs until Initialize.
				SetState( STATE.WAIT );			//　初期化
				//　各クラスのインスタンスを取っておく
				m_KumaAction = null;
				m_ProductionManager = null;
				m_WallManager = null;
				m_HungryTimer = null;
				m_KumaCameraCtrl = null;
				m_FeelingMan = null;

				m_FeverCoin = 0;
				m_FeverCount = 0;
				m_FeverSelectCount = 0;
				m_FeverCoinFlg = false;

				m_PreViewCameraTime = 0;
				m_ReviewFlag = false;
				m_UraModeOpenFlag = false;

				m_ReqPreViewFlg = false;
				m_ReqDanceID = KumaActionManager.DanceActions.Full;
			
			}

		/// <summary>
		/// Objects found with a null check leave their field null if they are missing. Wall and
		/// FeelingManager are used without a check, so they must exist in the scene, and
		/// p_ParticleBigHit must be assigned for the Instantiate call.
		/// </summary>
		public void Initialize()
		{
			// 毎回GameObject.Find()は重そうなのでここで取っとく
			GameObject spawner = GameObject.Find("Spawner");
			if (spawner != null) {
				m_Spawner = spawner.GetComponent<Spawner>();
			}

			GameObject Obj;
			Obj = GameObject.Find( "KumaAction" );
			if( Obj != null )
			{
				m_KumaAction = Obj.GetComponent< KumaActionManager >();
			}
			Obj = GameObject.Find( "ProductionManager" );
			if( Obj != null )
			{
				m_ProductionManager = Obj.GetComponent< ProductionManager >();
			}
			m_WallManager = GameObject.Find( "Wall" ).GetComponent< WallManager >();
			Obj = GameObject.Find( "HungryIntervalTimer" );
			if( Obj != null )
			{
				m_HungryTimer = Obj.GetComponent<HungryTimer>();
			}
			Obj = GameObject.Find( "KumaCameraCtrl" );
			if( Obj != null )
			{
				m_KumaCameraCtrl = Obj.GetComponent<KumaCameraCtrl>();
			}
			Obj = GameObject.Find( "Speakers" );
			if( Obj != null )
			{
				m_SpeakerCtrl = Obj.GetComponent<SpeakerCtrl>();
			}
			Obj = GameObject.Find( "SoundManager" );
			if( Obj != null )
			{
				m_SoundMan = Obj.GetComponent<SoundManager>();
			}

			// エンディングに使う演出
			GameObject obj = GameObject.Find( "FeelingManager" );
			m_FeelingMan = obj.GetComponent< FeelingManager >();

			m_ParticleBigHit  = (GameObject)Object.Instantiate( p_ParticleBigHit );

			m_PreViewCamera		= GameObject.Find("PreViewCamera");
			m_EndingCameraPosition = new Vector3(2.0f,8.0f,6.0f);
			m_EndingCameraRotation = new Vector3(-12.0f,-28.0f,0.0f);
			m_GameCamera		= GameObject.Find("GameCamera");
			m_MainCamera		= GameObject.Find("Main Camera");

			if( m_KumaAction != null )
			{
				m_KumaAction.StartNormalMode();
			}
			if( m_SpeakerCtrl != null )
			{
				m_SpeakerCtrl.ShowSpeaker();
			}
		
			SetState( STATE.NORMAL );	//　ステート移行 
		}

		public bool SetFeverCoin( Vector3 pos, bool force )
		{
            // No fever coins while the preview is open; the caller gets false.
            if( m_State == STATE.PREVIEW )
            {
                return false;
            }
			// During any fever step a roll of 0-99 must fall under 15, divided by
			// m_FeverSelectCount when m_FeverCount is above 0 and floored at 1. A count of 3 gives
			// 5 in 100, and a count of 20 gives 1 in 100. force skips the roll, and each attempt
			// raises the count either way.
			if( IsFever( false ) )
			{
				int rand = UnityEngine.Random.Range( 0 , 100 );
				int rate = 15;

				if( m_FeverCount > 0 )
				{
					rate /= m_FeverSelectCount;
					if( rate <= 0 )
					{
						rate = 1;
					}
				}

				++m_FeverSelectCount;

				if( rand < rate || force )
				{
                    if (PlayerPrefs.GetInt(Property.SaveVersion()+"SOUND_VIBE_MUTE" , 0) == 0 )
                    {
                        // Skipped when the vibration mute setting is on.
                        Handheld.Vibrate();
                    }

                    GUIController.SetMessage(MESSAGETYPE.FEVERSU);

					m_FeverCoin = m_FeverCoin + 1;
                    return true;
                }
                else
                {
                    GUIController.SetMessage(MESSAGETYPE.FEVERFA);
                }
                return false;
            }

			// Outside fever, and with PREVIEW already refused above, a coin only arms the flag
			// that CheckFever reads on the next normal or lunch tick.
			m_FeverCoinFlg = true;
            return true;
		}

		public int GetFeverCount()
		{
			return m_FeverCount;
		}

		//　メインループ
		public void Update()
		{
			switch( m_State )
			{
			case STATE.INITIALIZE:			//　初期化中
				break;

			case STATE.NORMAL:
				ExecNormal();				//　しばらくメイン
				break;

			case STATE.LUNCH:
				ExecLunch();				//　ランチ
				break;

			case STATE.FEVER_READY:
				ExecFeverReady();			//　一撃寸前（幕が閉じるときまで）
				break;

			case STATE.FEVER_KUMA:
				ExecFeverKuma();			//　一撃寸前(踊るクマ)
				break;

			case STATE.FEVER_PRODUCT:
				ExecFeverProduct();			//　一撃寸前(演出)
				break;

			case STATE.FEVER_CAMERA:
				ExecFeverCamera();			//　一撃寸前(カメラ変更)
				break;

			case STATE.FEVER:
				ExecFever();				//　一撃中(カメラそのまま)
				break;

			case STATE.ENDING:
				ExecEnding();				//　エンディング中
				break;
			}
		}

		//　遅延更新
		public void LateUpdate()
		{
			switch( m_State )
			{
			case STATE.PREVIEW_READY:
				ExecPreViewReady();			//　プレビュー演出
				break;

			case STATE.PREVIEW:
				ExecPreView();				//　プレビュー演出
				break;

			case STATE.PREVIEW_END:
				ExecPreViewEnd();			//　プレビュー演出
				break;
			case STATE.ENDING_READY:
				ExecEndingReady();			//　エンディング演出
				break;
			case STATE.ENDING_END:
				ExecEndingEnd();			//　エンディング演出
				break;
			}
		}

		//　ステート設定
		public void SetState( STATE state )
		{
			m_State = state;
		}

		public void ReqPreView( KumaActionManager.DanceActions danceID)
		{
			m_ReqPreViewFlg = true;
			m_ReqDanceID = danceID;
		}

		/// <summary>
		/// Order matters: a pending preview wins, then a fever start. Only if neither starts is the
		/// fever flag cleared and the timers and eating checked.
		/// </summary>
		public void ExecNormal()
		{
			if( m_ReqPreViewFlg )
			{
				// If the bear cannot enter preview yet, the request stays set and normal play
				// continues this frame.
				if( StarPreView() )
				{
					return;
				}
			}


			if( CheckFever() == true )
			{
				InitFever();								//　一撃に進行
				return;
			}

			m_FeverCoinFlg = false;

			if(m_ReviewFlag == true)
			{
				// Measures wall-clock time since EndFever, so time spent in other steps counts
				// too; it is checked only here in NORMAL.
				if((System.DateTime.Now - m_ReviewTime).TotalSeconds >= 10){
					m_ReviewFlag = false;
					GoReview();
				}
			}
			if(m_UraModeOpenFlag == true)
			{
				if((System.DateTime.Now - m_UraModeOpenTime).TotalSeconds >= 5){
					m_UraModeOpenFlag = false;
					ActivateUraMode();
				}
			}
			if( SweetsState.hasPrize() && m_KumaAction.CheckEatMode() )
			{
				//　食事モードに移行
				m_FeelingMan.ReqStart( FeelingObjectCtrl.KIND.LOVE );
				m_KumaAction.StartEatMode();
				SetState( STATE.LUNCH );
			}
		}

		/// <summary>
		/// Returns false without changing anything when the bear is not ready for preview, so the
		/// caller can retry. On success it reuses the fever camera, production and BGM, and it
		/// starts the camera blend in ENDING_READY.
		/// </summary>
		public bool StartEnding()
		{
			//　エンディング開始モードに移行
			if( m_KumaAction.CheckPreviewMode() )
			{
				m_Spawner.RayEnabled = false;
				GUIController.HideFaceGUI();
				m_KumaAction.StartPreviewMode( KumaActionManager.DanceActions.Full, 0 );
				m_FeelingMan.ReqEnd();
				SetState( STATE.ENDING_READY );
				m_SpeakerCtrl.HideSpeaker();
				m_KumaCameraCtrl.ReqStart( 0 );	//　カメラ変更
				m_ProductionManager.ReqStart( ProductionManager.STATE.FEVER01 );	//　演出
				m_SoundMan.PlayBGM((int)SoundManager.BGM.FEVER);
					return true;
			}
			return false;
		}
		public void ExecEndingReady()
		{
			m_State = STATE.ENDING_READY;
			m_EndingCameraTime += Time.deltaTime;
			if( m_EndingCameraTime >= 2.0f )
			{
				m_EndingCameraTime = 2.0f;
			}
			// The blend factor is elapsed/2, so 0.5 s moves the camera 0.25 of the way from the
			// game camera pose to the fixed ending pose.
			Vector3 rotation = Vector3.Lerp(m_GameCamera.transform.localRotation.eulerAngles, m_EndingCameraRotation, m_EndingCameraTime / 2.0f );
			m_MainCamera.transform.localRotation = Quaternion.Euler( rotation );
			m_MainCamera.transform.localPosition = Vector3.Lerp(m_GameCamera.transform.localPosition, m_EndingCameraPosition, m_EndingCameraTime / 2.0f );
			// After 2 seconds the camera holds at the ending pose until KumaCameraCtrl reports
			// main. The ending then starts with gravity weaker than the value ExecEndingEnd
			// restores.
			if( m_EndingCameraTime >= 2.0f )
			{
				m_EndingCameraTime = 2.0f;
				if( m_KumaCameraCtrl.IsMain()==true )
				{
					m_SpeakerCtrl.SetSmoke();
					SetState( STATE.ENDING );	//　ステート移行 
					GUIController.ShowEndingGUI();
					Physics.gravity = new Vector3(0.0f,-5.27f,0.0f);
				}
			}
		}
		public void ExecEndingEnd()
		{
			// Runs the ending blend backward from 2 seconds to 0. It then restores spawner rays,
			// production, camera, speakers, GUI, home BGM and gravity.
			m_EndingCameraTime -= Time.deltaTime;
			if( m_EndingCameraTime <= 0.0f )
			{
				m_EndingCameraTime = 0.0f;
			}
			Vector3 rotation = Vector3.Lerp(m_GameCamera.transform.localRotation.eulerAngles, m_EndingCameraRotation, m_EndingCameraTime / 2.0f );
			m_MainCamera.transform.localRotation = Quaternion.Euler( rotation );
			m_MainCamera.transform.localPosition = Vector3.Lerp(m_GameCamera.transform.localPosition, m_EndingCameraPosition, m_EndingCameraTime / 2.0f );
			if( m_EndingCameraTime <= 0.0f )
			{
				m_EndingCameraTime = 0.0f;
				m_Spawner.RayEnabled = true;
				m_ProductionManager.ReqEnd();	//　演出
				m_KumaCameraCtrl.ReqEnd();	//　カメラ変更
				m_KumaAction.FinishPreviewMode();
				m_SpeakerCtrl.ShowSpeaker();
				m_EndingSpawn = 0.0f;
				GUIController.ShowFaceGUI();
				m_SoundMan.PlayBGM((int)SoundManager.BGM.HOME);
				SetState( STATE.NORMAL );	//　ステート移行 
				Physics.gravity = new Vector3(0.0f,-15.81f,0.0f);

				// This key has no save-version prefix, so once set it holds across save versions.
				// If it is unset, ura mode activation is scheduled 5 seconds later.
				if (PlayerPrefs.GetInt("URA_MODE", 0) == 0)
				{
					Debug.Log("Detect URA mode Activatable");
					m_UraModeOpenFlag = true;
					m_UraModeOpenTime = System.DateTime.Now;
				}
			}
		}

		public void ExecEnding()
		{
			m_EndingSpawn += Time.deltaTime;
			if( m_EndingSpawn >= 1.0f ){
				Vector3 pos;
				pos = m_ProductionManager.GetLightPosition()+ new Vector3(0.5f,-5.0f,2.2f);
				// 8 of 10 spawns use the prize at the current index. The rest pick a coin by
				// index, with multiples of 3 checked first: index 15 gives silver, 10 gives a
				// fever coin and 7 a normal coin.
				if( Random.Range(0,10) < 8 )
				{
					Object.Instantiate( ParameterEditor.sInstance.PrizeList[m_EndingPrizeIndex].PrizeObject, pos, Quaternion.Euler( ParameterEditor.sInstance.PrizeList[m_EndingPrizeIndex].DetailRotation ) );
				}
				else
				{
					if( m_EndingPrizeIndex%3 == 0)
					{
						Object.Instantiate( m_Spawner.coinSilverPrefab, pos, Quaternion.Euler(new Vector3(0.0f,-90.0f,-90.0f)) );
					}
					else if( m_EndingPrizeIndex%5 == 0)
					{
						Object.Instantiate( m_Spawner.coinFeverPrefab, pos, Quaternion.Euler(new Vector3(0.0f,-90.0f,-90.0f)) );
					}
					else
					{
						Object.Instantiate( m_Spawner.coinPrefab, pos, Quaternion.Euler(new Vector3(0.0f,-90.0f,-90.0f)) );
					}

				}
				// Every 20th spawn adds smoke, and every 5th picks one of five spotlight colours.
				if( m_EndingPrizeIndex%20 == 0 )
				{
					m_SpeakerCtrl.SetSmoke();
				}
				if( m_EndingPrizeIndex%5 == 0 )
				{
					Color color;
					int rand = Random.Range(0,5);
					switch( rand )
					{
					case 0:
						color = Color.red;
						break;
					case 1:
						color = Color.blue;
						break;
					case 2:
						color = Color.magenta;
						break;
					case 3:
						color = Color.green;
						break;
					default:
						color = Color.white;
						break;
					}
					m_ProductionManager.SetSpotLightColor(false,color);
				}
				m_EndingSpawn = 0.0f;
				++m_EndingPrizeIndex;
				// The index wraps at MAX_SWEETS_NUM, so PrizeList needs at least that many
				// entries.
				if( m_EndingPrizeIndex == SweetsState.MAX_SWEETS_NUM )
				{
					m_EndingPrizeIndex = 0; 
				}
			}
		}

		/// <summary>
		/// Called from outside to stop the ending; ENDING_END then runs the camera back in
		/// LateUpdate.
		/// </summary>
		public void FinishEnding()
		{
			GUIController.HideDanceName();
			GUIController.HideEndingGUI();

			SetState( STATE.ENDING_END );
		}

		public void ExecLunch()
		{
			if (CheckPreView(false) == true)
			{
				return;
			}

			if( CheckFever() == true )
			{
				InitFever();								//　一撃に進行
				return;
			}

			m_FeverCoinFlg = false;

			//　食事が終了したら終了
			if( SweetsState.hasPrize()==false )
			{
				if( m_KumaAction.IsEatFinished() )
				{
					//　食事モードを解除
					EndLunch();
					SetState( STATE.NORMAL );
				}
			}
		}
		//PriviewReqのチェックを行う関数、フィーバー中かレストラン中化で処理が変わる
		bool CheckPreView( bool sw ){
			// Winds down the current mode first, fever when sw is true and lunch otherwise, before
			// StarPreView switches to PREVIEW_READY.
			if( (m_ReqPreViewFlg == true) && (m_KumaAction.CheckPreviewMode() == true) )
			{
				if( sw == true )
				{
					EndFever();
				}else
				{
					EndLunch();
				}
				if( StarPreView() )
				{
					return true;
				}
			}
			return false;
		}

		//　一撃チャンス
		public void ExecFeverReady()
		{
			if (CheckPreView(true) == true)
			{
				return;
			}

			//　壁が閉じ終わったら開始
			if( m_WallManager.IsFinish() == false )    return;

			m_FeelingMan.ReqEnd();
			m_KumaAction.StartFeverMode();
			SetState( STATE.FEVER_KUMA );	//　ステート移行 

			return;
		}

		//　一撃寸前(踊るクマ)
		public void ExecFeverKuma()
		{
			if (CheckPreView(true) == true)
			{
				return;
			}

			// Waits for the dancing state. If either the camera or the production request returns
			// false, the step stays and repeats the requests next frame.
			if( m_KumaAction.getState() != KumaActionManager.State.Dancing )    return;

			//　クマが踊りモードに入ったら・・・
			if( m_KumaCameraCtrl.ReqStart( 0 ) == false )    return;	//　カメラ変更
			if( m_ProductionManager.ReqStart( ProductionManager.STATE.FEVER01 ) == false )    return;	//　演出
			m_SoundMan.PlayBGM((int)SoundManager.BGM.FEVER);
			m_SpeakerCtrl.AnimateSpeaker(true);

			SetState( STATE.FEVER_PRODUCT );

			return;
		}

		//　一撃寸前(演出)
		public void ExecFeverProduct()
		{
			if (CheckPreView(true) == true)
			{
				return;
			}

			//　演出中(ふあーん、にょろーん、バブル)
			if( m_ProductionManager.IsFever() == false )    return;

			SetState( STATE.FEVER_CAMERA );	//　ステート移行 

			return;
		}

		//　一撃寸前(カメラ変更)
		public void ExecFeverCamera()
		{
			if (CheckPreView(true) == true)
			{
				return;
			}

			// Fever play begins only once the camera is main and HungryTimer accepts fever timing;
			// until then this step repeats every frame.
			if( m_KumaCameraCtrl.IsMain() == false )    return;

			if( m_HungryTimer.ReqFeverTime() == false )    return;

			CoinState.memoryCoinCount( true );
			LvState.debugLog();

			SetState( STATE.FEVER );	//　ステート移行 

			return;
		}

		//　一撃中
		public void ExecFever()
		{
			if (CheckPreView(true) == true)
			{
				return;
			}

			// Each time hunger reaches exactly 0, a queued coin buys another round: hunger is
			// refilled with a large amount and the fever timer restarts. With none queued, fever
			// ends once the bear can return to normal mode.
			if( HungryState.getHungryPoint() == 0.0f )
			{
				// 急激に満腹度が下がると、新規にコイン出てこないのでこのタイミングで新しくコインを出す。
				if (m_FeverCoin > 0)
				{
					m_FeverCoin -= 1;
					++m_FeverCount;
					++m_FeverSelectCount;
					if( m_FeverCount >= 1000 )
					{
						m_FeverCount = 999;
					}
					HungryState.addHungryPoint( 1000000000 );
					m_HungryTimer.ReqFeverTime();
					Object.Instantiate( p_SoundRegister );
					GUIController.FeverCountUp();
				}
				else
				{
					if( m_KumaAction.StartNormalMode() )
					{
						//　一撃中おわり
						EndFever();
						SetState( STATE.NORMAL );
					}
				}
			}
		}

		public void ExecPreViewReady()
		{
			// One-second blend toward the PreViewCamera pose, with position moved by Slerp. At the
			// end, spawner rays are disabled and the dance name is shown.
			m_PreViewCameraTime += Time.deltaTime;
			if( m_PreViewCameraTime >= 1.0f )
			{
				m_PreViewCameraTime = 1.0f;
			}
			Vector3 rotation = Vector3.Lerp(m_GameCamera.transform.localRotation.eulerAngles, m_PreViewCamera.transform.rotation.eulerAngles, m_PreViewCameraTime );
			m_MainCamera.transform.localRotation = Quaternion.Euler( rotation );
			m_MainCamera.transform.localPosition = Vector3.Slerp(m_GameCamera.transform.localPosition, m_PreViewCamera.transform.position, m_PreViewCameraTime );
			if( m_PreViewCameraTime >= 1.0f )
			{
				m_Spawner.RayEnabled = false;
				m_PreViewCameraTime = 1.0f;
				GUIController.ShowDanceName();
				SetState( STATE.PREVIEW );
			}

		}
		public void ExecPreView()
		{
			Common.CustomTouch touch;

			// Any touch closes the preview and starts the camera return.
			if( Common.GetTouch( out touch ) )
			{
				GUIController.HideDanceName();
				m_KumaAction.FinishFeverMode();
				SetState( STATE.PREVIEW_END );
			}
		}
		
		public void ExecPreViewEnd()
		{
			m_PreViewCameraTime -= Time.deltaTime;
			if( m_PreViewCameraTime <= 0.0f )
			{
				m_PreViewCameraTime = 0.0f;
			}
			Vector3 rotation = Vector3.Lerp(m_GameCamera.transform.localRotation.eulerAngles, m_PreViewCamera.transform.rotation.eulerAngles, m_PreViewCameraTime );
			m_MainCamera.transform.localRotation = Quaternion.Euler( rotation );
			m_MainCamera.transform.localPosition = Vector3.Slerp(m_GameCamera.transform.localPosition, m_PreViewCamera.transform.position, m_PreViewCameraTime );
			if( m_PreViewCameraTime <= 0.0f )
			{
				m_ReqPreViewFlg = false;
				m_ReqDanceID = KumaActionManager.DanceActions.Full;
				m_PreViewCameraTime = 0.0f;
				m_KumaAction.FinishPreviewMode();

				SetState( STATE.NORMAL );	//　ステート移行 
				m_Spawner.RayEnabled = true;
				GUIController.ShowFaceGUI();
			}

		}

		//　一撃チャンスかどうかチェック
		public bool CheckFever()
		{
			// 一撃チャンスになっていなかったら処理しない
			if( m_FeverCoinFlg == false )						{	return false;	}
			// おいっぱいになっていなかったら処理しない
			if( HungryState.getFullFlag() == false )					{	return false;	}
			// クマが一撃チャンス可能状態でなかったら処理しない
			if( m_KumaAction.CheckFeverMode() == false )				{	return false;	}

			// All three conditions must hold: a coin armed the flag, hunger is full and the bear
			// can enter fever.
			return true;
		}

		//　食事モード解除
		public void EndLunch()
		{
			m_KumaAction.FinishEatMode();
			m_KumaAction.StartNormalMode();
		}

		/// <summary>
		/// Consumes the preview request only on success, so callers retry on later frames.
		/// </summary>
		public bool StarPreView()
		{
			if( m_KumaAction.CheckPreviewMode() )
			{
				m_ReqPreViewFlg = false;
				m_KumaAction.StartPreviewMode(m_ReqDanceID, 0 );
				m_FeelingMan.ReqEnd();
				SetState( STATE.PREVIEW_READY );	//　ステート移行 
				return true;
			}
			return false;
		}

		private void InitFever()
		{
			GUIController.SetMessage(MESSAGETYPE.FEVER);
			m_WallManager.AppearWall(-1);									//　壁を出現させる
			m_FeverCoinFlg = false;
			// Both counts start at 1, so the first fever roll in SetFeverCoin uses the full rate
			// of 15.
			m_FeverCount = 1;											//　フィーバー振付け回数
			m_FeverSelectCount = 1;										//　フィーバー回数
			CoinState.SetCoinSpawnModeFever();

			SetState( STATE.FEVER_READY );		//　ステート移行 
		}

		//　一撃メインループ脱出
		private void EndFever()
		{
			// Shows the result, resets the fever counts, ends the wall, camera, production and
			// speaker effects, and switches CoinState back to normal spawning. It also starts the
			// 10-second review timer.
			GUIController.ShowFeverEnd(CoinState.getCoinCount());
			m_FeverCoin = 0;
			m_FeverCount = 0;
			m_FeverSelectCount = 0;
			m_HungryTimer.ReqNormal();
			m_KumaAction.FinishFeverMode();
			m_ProductionManager.ReqEnd();
			m_WallManager.DisappearWall();
			m_KumaCameraCtrl.ReqEnd();
			m_SpeakerCtrl.AnimateSpeaker(false);

			CoinState.SetCoinSpawnModeNormal();
			CoinState.memoryCoinCount( false );

			m_ReviewFlag = true;
			m_ReviewTime = System.DateTime.Now;
		}

		private void GoReview()
		{
			// The unprefixed GoReview key is set after the first prompt, so the prompt appears
			// only once while the key stays set, and only at level 24 or above.
			if( PlayerPrefs.GetInt("GoReview", 0) == 0 && LvState.getLv() >= 24 )
			{
				// lv24に達していたらレビューに誘導する
				Native.goReview();
				PlayerPrefs.SetInt("GoReview", 1);
			}
		}
		
		private void ActivateUraMode()
		{
			Debug.Log("URA Activate URA mode");
			GUIController.LoadUraModeMaterial();
			// Stores the mode and enables it in LvState; setUraModeEnable itself only changes
			// memory.
			PlayerPrefs.SetInt( "URA_MODE" , 1 );
			LvState.setUraModeEnable( true );

			GUIController.SetMessage( MESSAGETYPE.URAMODERULE );
		}
		
		public bool IsPreView()
		{
			// True for the ending steps as well as the preview steps.
			if( m_State == STATE.ENDING_END || 
				m_State == STATE.ENDING ||
				m_State == STATE.ENDING_READY)
			{
				return true;
			}
			else if (m_State == STATE.PREVIEW_READY ||
				m_State == STATE.PREVIEW ||
				m_State == STATE.PREVIEW_END)
			{
				return true;
			}
			return false;
		}

		public bool IsFever(bool flg)
		{
			// With flg true only the FEVER step counts; with flg false any step from FEVER_READY
			// to FEVER_END does.
			if(flg == true)
			{
				if( m_State == STATE.FEVER)
				{
					return true;
				}
			}
			else
			{
				if( m_State == STATE.FEVER_READY || 
					m_State == STATE.FEVER_KUMA || 
					m_State == STATE.FEVER_PRODUCT || 
					m_State == STATE.FEVER_CAMERA || 
					m_State == STATE.FEVER ||
					m_State == STATE.FEVER_END
					)
				{
					return true;
				}
			}
			return false;
		}
	};
