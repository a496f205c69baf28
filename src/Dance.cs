/*
 * Serializable record pairing a dance's names in two languages with its texture.
 */
using UnityEngine;

[System.Serializable]
public class Dance
{
	public string DanceName;
	public string DanceNameEnglish;
	public Texture2D DanceTexture;
}
