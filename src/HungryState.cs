/*
 * Static fullness value saved to PlayerPrefs. Every load and every add clamps it between 0 and a
 * maximum chosen by the player level.
 */
using UnityEngine;

//　クマの満腹度
public static class HungryState
{
	private static float	hungryPoint;
	private static bool		isValueChanged = false;

	public static void init()
	{
		load();
	}

	public static void save()
	{
		PlayerPrefs.SetFloat( Property.SaveVersion() + "hungry", hungryPoint );
	}

	public static void load()
	{
		// Clamping on load stops a value saved under a higher maximum from exceeding the current
		// one.
		hungryPoint = Mathf.Clamp( PlayerPrefs.GetFloat( Property.SaveVersion() + "hungry", 0.0f ), 0.0f, getHungryMax() );
	}

	public static float getHungryPoint()
	{
		return hungryPoint;
	}

	//　0から最大値の間に収める
	public static void addHungryPoint( float point )
	{
		hungryPoint = Mathf.Clamp( hungryPoint + point, 0.0f, getHungryMax() );
		setRatioValueChanged( true );
	}

	//　プレイヤーレベルの範囲ごとの最大値
	public static float getHungryMax()
	{
		int[] range = ParameterEditor.getHungryPointRange();
		int lv = LvState.getLv();
		int index = 0;
		// Picks the last threshold not above the level. With range {1, 10, 20} and level 15 the
		// index is 1; a level below range[0] keeps index 0.
		for( int i = 0; i < range.Length; i++ )
		{
			if( lv >= range[i] )
			{
				index = i;
			}
			else
			{
				break;
			}
		}
		return ParameterEditor.getHungryPoint()[index];
	}

	public static float getHungryRatio()
	{
		// Fullness as a fraction of the current maximum; a maximum of 0 gives infinity or NaN.
		return hungryPoint / getHungryMax();
	}

	public static bool getFullFlag()
	{
		return hungryPoint >= getHungryMax();
	}

	public static void setRatioValueChanged( bool flag )
	{
		isValueChanged = flag;
	}
}
