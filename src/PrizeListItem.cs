/*
 * Holds references to one prize row's labels, counts, thumbnails, description and star toggle.
 */
using UnityEngine;

public class PrizeListItem : MonoBehaviour
{
	public SpriteText[] label;
	public SpriteText[] count;
	public UIButton[] thumb;
	public SpriteText description;
	public UIStateToggleBtn star;
}
