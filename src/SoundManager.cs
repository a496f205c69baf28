/*
 * Keeps at most one background-music object alive, instantiated from the prefab for the requested
 * kind. Every frame it polls the native resume flag into Property.soundResume, which Sound also
 * reads, and then stops or restores the music. BGMKind records the last requested track so
 * ResumeBGM can rebuild it after StopBGM destroyed it.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	
	public enum SOUND_KIND {
		SE,
		BGM,
		NUM,
	}
	public enum BGM { FEVER, HOME, }
	
	
	public GameObject g_BGMFever;	
	public GameObject g_BGMTuiDawn;	
	private GameObject NowBGM;

	public float VolumeBGM = 0.6f;
	public float VolumeBonus = 0.2f;
	public float VolumeStage = 0.4f;
	public float VolumeSE = 0.5f;
	
	private int BGMKind = -1;	//現在再生中のBGMKind

	void Update(){
		Property.soundResume = Native.getSoundResume();
		if (Property.soundResume == 0) {
			ResumeBGM();
		}else{
			StopBGM();
		}
	}
	public void PlayBGM(int kind){
		//プレイ中のBGMがあったら止める
		if(NowBGM != null){
			Destroy(NowBGM);
			NowBGM = null;
			BGMKind = -1;
		}
		
		if(kind == (int)BGM.FEVER){
			BGMKind = (int)BGM.FEVER;
			// BGMKind is set even while music is muted, so once the mute flag is cleared the
			// per-frame ResumeBGM starts this track.
			int b = PlayerPrefs.GetInt(Property.SaveVersion() + "SOUND_BGM_MUTE",0);
			
			if( b == 0){
				NowBGM = (GameObject)Instantiate(g_BGMFever);
				}
				
		}
		if(kind == (int)BGM.HOME){
			BGMKind = (int)BGM.HOME;
			int b = PlayerPrefs.GetInt(Property.SaveVersion() + "SOUND_BGM_MUTE",0);
			
			if( b == 0){
				NowBGM = (GameObject)Instantiate(g_BGMTuiDawn);
			}
		}
	}
	/// <summary>
	/// BGMKind is left unchanged here, unlike in PlayBGM, which lets ResumeBGM restore the same
	/// track.
	/// </summary>
	public void StopBGM(){
		if(NowBGM != null){
			Destroy(NowBGM);
			NowBGM = null;
		}
	}
	
	public void ResumeBGM(){
		bool isPlay = NowBGM != null;
		// Update calls this every frame, so without this early return the music object would be
		// destroyed and recreated each frame.
		if (isPlay) {
			return;
		}
		
		StopBGM();
		if(BGMKind == (int)BGM.FEVER){
			int b = PlayerPrefs.GetInt(Property.SaveVersion() + "SOUND_BGM_MUTE",0);
			if( b == 0){
				NowBGM = (GameObject)Instantiate(g_BGMFever);
			}
		}
		if(BGMKind == (int)BGM.HOME){
			int b = PlayerPrefs.GetInt(Property.SaveVersion() + "SOUND_BGM_MUTE",0);
			if( b == 0){
				NowBGM = (GameObject)Instantiate(g_BGMTuiDawn);
			}
		}
	}
}
