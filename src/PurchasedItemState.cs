/*
 * Keeps the purchased fever-candy count and one value per speaker slot, both in memory and in
 * PlayerPrefs under save-version-prefixed keys. Every change writes all of the values and flushes
 * them with PlayerPrefs.Save.
 */
using UnityEngine;

public static class PurchasedItemState
{
	private static int	feverCandyNum = 0;
	/// <summary>
	/// Indexed by the Speaker enum values 0 to 3; any other index throws.
	/// </summary>
	private static int[] unlockedSpeaker = new int[MAX_SPEAKER];
    /* スピーカーの配置 
       --------
      |0  | 1 |  
      |-------|
      |2  | 3 |
       --------*/
	public enum Speaker{
		FR = 0,
		FL = 1,
		BR = 2,
		BL = 3,
	};
	public const int MAX_SPEAKER = 4;
    
	public static void init()
	{
		load();
	}
    
	/// <summary>
	/// Zeros only the stored keys. The in-memory counts keep their values until load runs.
	/// </summary>
	public static void reset()
	{
		PlayerPrefs.SetInt( Property.SaveVersion() + "shopFeverCandy",    0 );
		for(int i = 0; i < MAX_SPEAKER; i++){
			PlayerPrefs.SetInt( Property.SaveVersion() + "shopSpeaker"+i,    0 );
		}
		PlayerPrefs.Save();
	}
    
	public static void save()
	{
		PlayerPrefs.SetInt( Property.SaveVersion() + "shopFeverCandy", feverCandyNum );
		for(int i = 0; i < MAX_SPEAKER; i++){
			PlayerPrefs.SetInt( Property.SaveVersion() + "shopSpeaker"+i, unlockedSpeaker[i] );
		}
		PlayerPrefs.Save();
	}
    
	public static void load()
	{
		feverCandyNum = PlayerPrefs.GetInt( Property.SaveVersion() + "shopFeverCandy", 0 );
		for(int i = 0; i < MAX_SPEAKER; i++){
			unlockedSpeaker[i] = PlayerPrefs.GetInt( Property.SaveVersion() + "shopSpeaker"+i, 0 );
		}
	}
    
	public static void addFeverCandyNum(int num)
	{
		feverCandyNum += num;
		save();
	}

	public static void subFeverCandyNum()
	{
		// Clamped at 0, so a call with no candies left still saves 0.
		--feverCandyNum;
		// 念のために０以下にならないように
		if( feverCandyNum < 0 )
		{
			feverCandyNum = 0;
		}
		save();
	}

	public static int getFeverCandyNum()
	{
		return feverCandyNum;
	}
	
    /// <summary>
    /// Writes and flushes the whole state, not just this slot.
    /// </summary>
    public static void setSpeakerState(Speaker spType, int val){
        unlockedSpeaker[(int)spType] = val;
        save();
    }
    
    public static int getSpeakerState(Speaker spType){
        return unlockedSpeaker[(int)spType];
    }
}
