/*
 * Tracks the bear's level and experience points in static state and stores both in PlayerPrefs
 * under keys prefixed by the save version. init must run first: it loads the stored values,
 * derives the current level's start and end points, and then reads the ura table, because the ura
 * grade depends on the loaded level. Each addNowPoint call adds one point. When a threshold is
 * crossed it levels up, rescales hunger if its maximum grew, and raises flags that getLvupFlag and
 * getUraModeLvupFlag return once and then clear.
 */
using UnityEngine;

/// <summary>
/// レベルシステム
/// </summary>
public static class LvState  {

	/*****************************************
	 * メンバ
	 ****************************************/
	private static int		lv;			// クマのレベル

	/// <summary>
	/// Written into the current, start and end points once the level cap is reached, so getLvPer
	/// reports a full bar.
	/// </summary>
	private const int maxPoint = 9999999;
	private static int		nowPoint;	// 現在の経験値
	private static int		prePoint;	// 現在のレベルの開始経験値
	private static int		nextPoint;	// 次のレベルに必要な経験値
	private static int		lvMax = 999;// LV999で打ち止め

	private static bool		lvupFlag;	// レベルアップフラグ

	private static int		uraLv;	//裏の等級
	private static bool		uraModeEnabled = true; //裏モードの使用可能状態
	private static bool		uraLvupFlag;	// 裏の等級があがるフラグ
	private static int[]	uraLvTable;	// 裏の等級レベル対応テーブル

	/*****************************************
	 * 外部窓口
	 ****************************************/
	public static void init()
	{
		load();
		setPreNextPoint();
		lvupFlag = false;
		// Must run after load because the ura grade is derived from the loaded level; it also
		// replaces the uraModeEnabled default with the stored URA_MODE setting.
		initUraMode();
	}

	public static void reset ()
	{
		lv = 1;
		nowPoint = 0;
		save();
	}

	public static void save ()
	{
		PlayerPrefs.SetInt( Property.SaveVersion() + "point", nowPoint );
		PlayerPrefs.SetInt( Property.SaveVersion() + "lv", lv );
	}

	public static void load ()
	{
		lv			= PlayerPrefs.GetInt( Property.SaveVersion() + "lv", 1 );
		nowPoint	= PlayerPrefs.GetInt( Property.SaveVersion() + "point", 0 );
	}

	public static float getLvPer ()
	{
		// At the cap both bounds hold maxPoint, so this returns 1. Otherwise, at level 5 for
		// example, the bounds are 40 and 60, and 50 points give (50-40)/(60-40) = 0.5.
		if( nextPoint <= prePoint )
		{
			return 1.0f;
		}
		float lvper = ((float)nowPoint - (float)prePoint) / ((float)nextPoint - (float)prePoint );
		if( lvper < 0.0f )
		{
			lvper = 0.0f;
		}
		if( lvper > 1.0f )
		{
			lvper = 1.0f;
		}
		return lvper;
	}

	public static int getNowPoint ()
	{
		return nowPoint;
	}

	public static int getPrePoint ()
	{
		return prePoint;
	}

	public static int getNextPoint ()
	{
		return nextPoint;
	}

	public static int getLv ()
	{
		return lv;
	}

	public static void addNowPoint ()
	{
		//　ポイントを加算
		if( lv < lvMax ) // 上限に達していない場合
		{
			// Adds one point per call, so a single call gains at most one level.
			++nowPoint;
			//　現在のポイントが、次のＬＶに必要なポイントを上回っていた場合
	    	if( nowPoint >= nextPoint )
		    {
				float pre_full	= 0.0f;
				float post_full	= 0.0f;

				// The hungry maximum is sampled before and after updateKumaLv. If it grew, the
				// current hungry point is scaled by the same ratio: a maximum going from 100 to
				// 120 with 50 points adds 10.
				pre_full = HungryState.getHungryMax();

				//　現在のＬＶを増やす（つまり、ＬＶＵＰする）
				++lv;

				// 上限Lvより高くなったら、最大値を入れておく
				if( lvMax <= lv )
				{
					nowPoint = maxPoint;
					prePoint = maxPoint;
					nextPoint = maxPoint;
				}
				else
				{
					//　現在のＬＶと、次のＬＶのポイントを設定しておく
					setPreNextPoint();
				}

				//　ＬＶＵＰフラグを立てておく
				lvupFlag = true;
				KumaLvState.updateKumaLv();

				post_full = HungryState.getHungryMax();
				if( pre_full < post_full )
				{
					float fullMag;
					float hungryPoint;
					fullMag = post_full / pre_full;
					hungryPoint = HungryState.getHungryPoint();
					HungryState.addHungryPoint( hungryPoint*fullMag - hungryPoint );
				}

				// ＬＶが上がった時点で裏の等級の上昇を検出
				if( uraModeEnabled )
				{
					int checkLv = getUraModeLv( lv );
					// 新しい裏の等級の判定
					if( checkLv > uraLv )
					{
						uraLv = checkLv;
						// 新たな等級になったことのフラグを立てる
						uraLvupFlag = true;
					}
				}

				debugLog();
		    }
		}
		PlayerPrefs.SetInt( Property.SaveVersion() + "point", nowPoint );
		PlayerPrefs.SetInt( Property.SaveVersion() + "lv", lv );
	}

	public static void debugLog()
	{
	}

	public static bool getLvupFlag ()
	{
		if( lvupFlag == true )
		{
			lvupFlag = false;
			return true;
		}
		return false;
	}

	private static void setPreNextPoint ()
	{
		prePoint = getPointByLv( lv );
		nextPoint = prePoint + nextLvPoint( lv );

		if( lv >= lvMax )
		{
			prePoint = maxPoint;
			nextPoint = maxPoint;
		}
	}

	private static int getPointByLv ( int l )
	{
		int p = 0;
		if( l < 2 )
		{
			return( 0 );
		}
		// Sums the cost of levels 1 to l-1; for level 5 that is 4 x 10 = 40.
		for( int i = 1; i < l; ++i )
		{
			p += nextLvPoint( i );
		}
		return p;
	}

	/// <summary>
	/// Cost of going from level l to l+1. From level 10 on it is (l/10)*mul+30 with integer
	/// division: level 10 gives 40, and level 305 gives 30*20+30 = 630.
	/// </summary>
	private static int nextLvPoint( int l )
	{
		if( l < 5 )
		{
			return 10;
		}
		else if( l < 10 )
		{
			return 20;
		}
		else
		{
			int mul;
			if( l < 300 )
			{
				mul = 10;
			}
			else if( l < 700 )
			{
				mul = 20;
			}
			else if( l < 900 )
			{
				mul = 40;
			}
			else if( l < 980 )
			{
				mul = 100;
			}
			else
			{
				mul = 2000;
			}
			return( (l/10)*mul + 30 );
		}
	}

	public static void initUraMode()
	{
		uraLvTable = ParameterEditor.getUraModeLevelTable();
		uraLv = getUraModeLv( lv );
		uraModeEnabled = PlayerPrefs.GetInt( "URA_MODE", 0 ) == 1;
	}
		
	public static bool getUraModeEnable()
	{
		return uraModeEnabled;
	}
	
	public static void setUraModeEnable( bool enable )
	{
		uraModeEnabled = enable;
	}

	/// <summary>
	/// 裏LV取得
	/// </summary>
	/// <returns>等級index</returns>
	/// <param name="l">レベルLv</param>
	public static int getUraModeLv( int l )
	{
		// Returns -1 below the first threshold. Otherwise it walks the ascending thresholds and
		// stops at the first one above l; with thresholds {10,50,100}, level 60 gives 1.
		if( l < uraLvTable[0] )	return -1;
		int targetIndex = 0;
		for( int i = 0 ; i < uraLvTable.Length ; i++ )
		{
			if( l >= uraLvTable[i] )
			{
				targetIndex = i;
			}else
				break;
		}
		return targetIndex;
	}

	/// <summary>
	/// 裏の等級UP？
	/// </summary>
	/// <returns><c>true</c> : 等級が上がっている <c>false</c> : 等級が上がっていない</returns>
	public static bool getUraModeLvupFlag()
	{
		if(uraLvupFlag)
		{
			uraLvupFlag = false;
			return true;
		}
			
		return false;
	}

	public static bool isUraModeCompleted()
	{
		return ( uraModeEnabled && (uraLv == 9));
	}
}
