/*
 * Holds the button references of one shop list entry.
 */
using UnityEngine;

public class ShopListItem : MonoBehaviour
{
	public UIButton[] ShopButtonList;

}
