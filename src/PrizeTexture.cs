/*
 * Loads a prize texture by index, padded to at least two digits.
 */
using UnityEngine;

public static class PrizeTexture
{
	// Resources/PrizeTexture/prize00 .. prize59
	public static Texture2D Load(int index)
	{
		return (Texture2D)Resources.Load("PrizeTexture/prize" + index.ToString("00"), typeof(Texture2D));
	}
}
