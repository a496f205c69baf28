using UnityEngine;

/// <summary>
/// This holds the Inspector-set tables. The array sizes are defaults only, since serialized values
/// replace field initializers.
/// </summary>
public class ParameterEditor : MonoBehaviour {
	
	/// <summary>
	/// Static Singleton Instance.
	/// </summary>
	public static ParameterEditor sInstance = null;
	
	
	/// <summary>
	/// Awake
	/// </summary>
	void Awake () {
		// 各パラメータをセットアップ
		initEditor();
	}
	
	void Start () {
		
	}
	
	/// <summary>
	/// Inits the editor.
	/// </summary>
	public void initEditor() {
		// If there is already an instance of this object, destroy it
		// NOTE: This is basically how to create a singleton object
		if (sInstance != null) {
			// 既にインスタンスが作られているので自殺する
			Destroy(this.gameObject);
			// A duplicate returns before touching sInstance. Destroy takes effect at the end of
			// the frame, so the first instance and its settings persist across scene loads.
			return;
		} 
		
		// This is the first instance, make it ourself
		sInstance = this;
		
		// Make this object persist between levels
		DontDestroyOnLoad(this.gameObject);
	}
	
	/// <summary>
	/// Gets the prize list.
	/// </summary>
	public Prize getPrizeList(int i) {
		// An out-of-range index returns null instead of throwing, so callers must check.
		if (i < 0 || i >= this.PrizeList.Length) {
			return null;
		}
		return this.PrizeList[i];
	}
	
	/// <summary>
	/// Character Level Rules
	/// </summary>
	public int[] kumaLvPoint = new int[25];
	
	/// <summary>
	/// Prize List
	/// </summary>
	public Prize[] PrizeList;
	
	/// <summary>
	/// Prize Reward Description
	/// </summary>
	public string[] PrizeRewardDescription = new string[20];
	/// <summary>
	/// Prize Reward English Description
	/// </summary>
	public string[] PrizeRewardEnDescription = new string[20];
	
	/// <summary>
	/// Dance List
	/// </summary>
	public Dance[] DanceList;
	/// <summary>
	/// Dance List Unlock Level
	/// </summary>
	public int[] danceUnlockPLv = new int[25];
	
	/// <summary>
	/// Ura Mode Level Range
	/// </summary>
	public int[] uraModeLv = new int[10];
	/// <summary>
	/// Ura Mode Dance Speed
	/// </summary>
	public float[] uraModeDanceSpeed = new float[10];
	
	/// <summary>
	/// The kuma level point.
	/// </summary>
	public static int[] getKumaLvPoint() {
		// The static getters read sInstance, so they throw NullReferenceException until an
		// instance has run Awake. They return the arrays themselves, so writes by callers change
		// the shared settings.
		return sInstance.kumaLvPoint;
	}

	/// <summary>
	/// The dance unlock level.
	/// </summary>
	public static int[] getDanceUnlockLevel() {
		return sInstance.danceUnlockPLv;
	}

	/// <summary>
	/// Player Level Range
	/// </summary>
	public int[] playerLvRange = new int[6];
	/// <summary>
	/// Player Level Up Point
	/// </summary>
	public int[] playerLvPoint = new int[6];
	
	/// <summary>
	/// The level range.
	/// </summary>
	public static int[] getPlayerLvRange() {
		return sInstance.playerLvRange;
	}
	
	/// <summary>
	/// The player level point.
	/// </summary>
	public static int[] getPlayerLvPoint() {
		return sInstance.playerLvPoint;
	}
	
	/*---behaviour of Player ---				*/
	
	/// <summary>
	/// Hungries the range.
	/// </summary>
	public static int[] getHungryPointRange() {
		return sInstance.hungryPointRange;
	}
	
	/// <summary>
	/// The hungry point.
	/// </summary>
	public static int[] getHungryPoint() {
		return sInstance.hungryPoint;
	}
	
	/// <summary>
	/// This returns the interval in hours, as stored.
	/// </summary>
	public static double getHungryReduceInterval() {
		return sInstance.hungryReduceInrervalHour;
	}

	public static double gethungryReducePoint() {
		return sInstance.hungryReducePoint;
	}

	/// <summary>
	/// Hungry Reduce Interval (hours).
	/// </summary>
	public double hungryReduceInrervalHour;
	/// <summary>
	/// Hungry Reduce Point.
	/// </summary>
	public double hungryReducePoint;

	/// <summary>
	/// お菓子の出現頻度
	/// </summary>
	public int sweetsSpawningFrequency = 20;
	/// <summary>
	/// Hungry Point Range.
	/// </summary>
	public int[] hungryPointRange = new int[6];
	/// <summary>
	///  Hungry Point.
	/// </summary>
	public int[] hungryPoint = new int[6];
	
	/// <summary>
	/// Feverの時間
	/// </summary>
	public int[] feverTime = new int[25];
	
	
	/// <summary>
	/// Prizes the list.
	/// </summary>
	public static Prize[] getPrizeList() {
		return sInstance.PrizeList;
	}
	
	public static int getSweetsSpawningFrequency() {
		return sInstance.sweetsSpawningFrequency;
	}

	public static int[] getFeverTimeTable() {
		return sInstance.feverTime;
	}
	
	/// <summary>
	/// The ura mode level table.
	/// </summary>
	public static int[] getUraModeLevelTable() {
		return sInstance.uraModeLv;
	}
	
	/// <summary>
	/// The ura mode dance speed.
	/// </summary>
	public static float[] getUraModeDanceSpeed() {
		return sInstance.uraModeDanceSpeed;
	}
	
}
