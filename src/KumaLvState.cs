/*
 * Static level and dance-collection state derived from LvState. The level is how many point
 * thresholds have been reached. The dance count is how many of the 25 dances are released by the
 * player level or the saved all-dances flag. updateKumaLv recounts; when the count grows, it sets
 * the change flag and posts the new-dance message.
 */
using UnityEngine;

//　クマのレベルとダンスコレクション
public static class KumaLvState
{
	private const int MAX_DANCE_NUM = 25;

	private static int		danceCount;		//　解放済みダンス数
	private static bool		allDance;		//　全ダンス解放
	private static bool		isValueChanged = false;

	public static void init()
	{
		allDance = PlayerPrefs.GetInt( Property.SaveVersion() + "allDance", 0 ) == 1;
		danceCount = countDance();
		setRatioValueChanged( true );
	}

	//　経験値がしきい値以上の数(1～25)
	public static int getKumaLv()
	{
		int[] table = ParameterEditor.getKumaLvPoint();
		int now = LvState.getNowPoint();
		int lv = 0;
		// With table {0, 100, 300} and 150 points the level is 2; below every threshold it is 0.
		for( int i = 0; i < table.Length; i++ )
		{
			if( table[i] <= now )
			{
				++lv;
			}
		}
		return lv;
	}

	public static int getNowPoint()
	{
		return LvState.getNowPoint();
	}

	public static int getNextPoint()
	{
		int[] table = ParameterEditor.getKumaLvPoint();
		int lv = getKumaLv();
		if( lv >= table.Length )
		{
			// At the top level, the last threshold is reported as the next one.
			return table[table.Length - 1];
		}
		return table[lv];
	}

	public static float getLvPer()
	{
		// Progress between the reached and next thresholds. 100 and 300 with 150 points gives
		// 0.25; at the top level both match and the result is 1.
		int pre = ParameterEditor.getKumaLvPoint()[getKumaLv() - 1];
		int next = getNextPoint();
		if( next <= pre )
		{
			return 1.0f;
		}
		return Mathf.Clamp01( (float)( getNowPoint() - pre ) / (float)( next - pre ) );
	}

	//　数え直し(プレイ中に新しいダンスが解放されたらメッセージ)
	public static void updateKumaLv()
	{
		int count = countDance();
		// Only growth is reported; a smaller count leaves danceCount as it was.
		if( count > danceCount )
		{
			danceCount = count;
			setRatioValueChanged( true );
			GUIController.SetMessage( MESSAGETYPE.NEWDANCE );
		}
	}

	//　注意：まだ解放されていない時にtrue
	public static bool isDanceUnlocked( int i )
	{
		// A dance is released by the all-dances flag or by the player level reaching its entry in
		// the unlock table.
		return !( allDance || LvState.getLv() >= ParameterEditor.getDanceUnlockLevel()[i] );
	}

	public static void unlockAllDance()
	{
		allDance = true;
		PlayerPrefs.SetInt( Property.SaveVersion() + "allDance", 1 );
		updateKumaLv();
	}

	public static float getAchievementRate()
	{
		return (float)danceCount / (float)MAX_DANCE_NUM;
	}

	public static bool getRarioValueChanged()
	{
		return isValueChanged;
	}

	public static void setRatioValueChanged( bool flag )
	{
		isValueChanged = flag;
	}

	private static int countDance()
	{
		int count = 0;
		for( int i = 0; i < MAX_DANCE_NUM; i++ )
		{
			if( !isDanceUnlocked( i ) )
			{
				++count;
			}
		}
		return count;
	}
}
