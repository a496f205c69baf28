/*
 * Holds the coin balance in static state and saves it, with the free-coin timer, to PlayerPrefs
 * under version-prefixed keys. A throw spends a slot through subAllowCoin and a coin through sub.
 * setAllowCoinNum adds Time.deltaTime on each call to refill the throw allowance. It also grants
 * one free coin per elapsed 60 real seconds while the balance is below 50. While
 * memoryCoinCount(true) is in effect, add also counts gains into a separate tally. init loads the
 * saved values and resets the unsaved allowance and tally.
 */
using UnityEngine;

//　所持コイン
public static class CoinState
{
	public const int ALLOW_COIN_MAX = 10;			//　連続して投げられるコインの最大数(上パネルのコイン)
	private const int START_COIN = 50;				//　新規ゲームのコイン
	private const int COIN_UP_MAX = 50;				//　無料コインが増える上限
	private const int COIN_UP_SEC = 60;				//　無料コインが増える間隔(実時間秒)
	private const float ALLOW_INTERVAL = 0.5f;		//　投げられる数の回復間隔
	private const float ALLOW_INTERVAL_FEVER = 0.2f;	//　フィーバー中の回復間隔

	private static int		coin;
	/// <summary>
	/// Short-term throw allowance, from 0 to ALLOW_COIN_MAX. It is separate from the balance and is
	/// never saved.
	/// </summary>
	private static int		allowCoinNum;
	/// <summary>
	/// Seconds accumulated toward the next allowance refill; any leftover carries into the next
	/// one.
	/// </summary>
	private static float	allowTime;
	private static bool		spawnModeFever;
	private static System.DateTime	coinUpTime;		//　無料コインのカウント開始時刻

	private static bool		memoryFlag;
	private static int		memoryCount;			//　フィーバー中に増えたコイン

	public static void init()
	{
		load();
		// Because the allowance is not saved, each start begins with all 10 slots free.
		allowCoinNum = ALLOW_COIN_MAX;
		allowTime = 0.0f;
		spawnModeFever = false;
		memoryFlag = false;
		memoryCount = 0;
	}

	public static void save()
	{
		PlayerPrefs.SetInt( Property.SaveVersion() + "coin", coin );
		// Stored as a tick string because PlayerPrefs has no setter for a long.
		PlayerPrefs.SetString( Property.SaveVersion() + "coinUpTime", coinUpTime.Ticks.ToString() );
	}

	public static void load()
	{
		coin = PlayerPrefs.GetInt( Property.SaveVersion() + "coin", START_COIN );
		string ticks = PlayerPrefs.GetString( Property.SaveVersion() + "coinUpTime", string.Empty );
		// With no saved time, the free-coin countdown starts from now.
		if( ticks == string.Empty )
		{
			coinUpTime = System.DateTime.Now;
		}
		else
		{
			// long.Parse throws if the saved text is not a number.
			coinUpTime = new System.DateTime( long.Parse( ticks ) );
		}
	}

	public static int get()
	{
		return coin;
	}

	//　獲得
	public static void add( int n )
	{
		// Gains go into the fever tally only while memoryFlag is set.
		coin += n;
		if( memoryFlag )
		{
			memoryCount += n;
		}
		save();
	}

	//　購入
	public static void buy( int n )
	{
		// Unlike add, purchased coins are never counted into the fever tally.
		coin += n;
		save();
	}

	//　1枚投げた
	public static void sub()
	{
		--coin;
		//　上限を下回ったら無料コインのカウント開始
		if( coin == COIN_UP_MAX - 1 )
		{
			coinUpTime = System.DateTime.Now;
		}
		save();
		// Each thrown coin also adds to the level points and adds one point of fullness.
		LvState.addNowPoint();
		HungryState.addHungryPoint( 1 );
	}

	public static int getAllowCoinNum()
	{
		return allowCoinNum;
	}

	public static bool subAllowCoin()
	{
		// Needs both a free slot and at least one coin. It only spends the slot; sub debits the
		// balance.
		if( allowCoinNum > 0 && coin > 0 )
		{
			--allowCoinNum;
			return true;
		}
		return false;
	}

	//　毎フレーム：投げられる数と無料コインの回復
	public static void setAllowCoinNum()
	{
		// At the cap the timer resets, so the first refill comes a full interval after the first
		// throw.
		if( allowCoinNum >= ALLOW_COIN_MAX )
		{
			allowTime = 0.0f;
		}
		else
		{
			float interval = spawnModeFever ? ALLOW_INTERVAL_FEVER : ALLOW_INTERVAL;
			allowTime += Time.deltaTime;
			// A long frame can refill several slots at once. With a 0.5 s interval and 1.2 s
			// accumulated, two slots are added and 0.2 s carries over.
			while( allowTime >= interval && allowCoinNum < ALLOW_COIN_MAX )
			{
				allowTime -= interval;
				++allowCoinNum;
			}
		}

		if( coin < COIN_UP_MAX )
		{
			double sec = ( System.DateTime.Now - coinUpTime ).TotalSeconds;
			// A negative gap means the clock is earlier than the saved start, so the countdown
			// restarts from now.
			if( sec < 0 )
			{
				coinUpTime = System.DateTime.Now;
				save();
			}
			else if( sec >= COIN_UP_SEC )
			{
				// Counts whole minutes. At 150 s, n = 2 and the balance rises by 2, but never past
				// 50. The start moves forward 120 s, so the remaining 30 s still count.
				int n = (int)( sec / COIN_UP_SEC );
				coin = Mathf.Min( coin + n, COIN_UP_MAX );
				coinUpTime = coinUpTime.AddSeconds( n * COIN_UP_SEC );
				save();
			}
		}
	}

	//　無料コインまでの残り時間 "m:ss"
	public static string getCoinUpSec()
	{
		if( coin >= COIN_UP_MAX )
		{
			return string.Empty;
		}
		// Seconds left, clamped to 0..60. After 15 s elapsed this gives 45, shown as "0:45"; a
		// fresh countdown shows "1:00".
		int sec = COIN_UP_SEC - (int)( System.DateTime.Now - coinUpTime ).TotalSeconds;
		sec = Mathf.Clamp( sec, 0, COIN_UP_SEC );
		return ( sec / 60 ) + ":" + ( sec % 60 ).ToString( "00" );
	}

	public static void SetCoinSpawnModeFever()
	{
		spawnModeFever = true;
	}

	public static void SetCoinSpawnModeNormal()
	{
		spawnModeFever = false;
	}

	//　true：フィーバー開始(数え始め)　false：フィーバー終了
	public static void memoryCoinCount( bool flag )
	{
		// Turning the flag off keeps memoryCount readable through getCoinCount until the next
		// start.
		memoryFlag = flag;
		if( flag )
		{
			memoryCount = 0;
		}
	}

	public static int getCoinCount()
	{
		return memoryCount;
	}
}
