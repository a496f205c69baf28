/*
 * Serializable prize record holding names, descriptions, prefab, texture, points, appearance
 * settings and detail-view placement.
 */
using UnityEngine;

[System.Serializable]
public class Prize
{
	public int Index;
	public string PrizeName;
	public string PrizeNameEnglish;
	public string PrizeDescription;
	public string PrizeDescriptionEnglish;
	public GameObject PrizeObject;
	public Texture2D PrizeTexture;
	public int SweetsPoint;
	public int AppearanceLevel;
	public int AppearancePer;
	public Vector3 DetailOffset;
	public Vector3 DetailRotation;
}
