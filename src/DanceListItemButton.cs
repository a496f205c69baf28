/*
 * Button on a dance list that forwards name text, character size and spacing to its label.
 */
using UnityEngine;

public class DanceListItemButton : MonoBehaviour
{
	public UIButton thumb;
	public SpriteText label;

	public void SetName(string text)
	{
		label.Text = text;
	}

	public void SetCharacterSize(float size)
	{
		label.SetCharacterSize(size);
	}

	public void SetCharacterSpacing(float spacing)
	{
		label.CharacterSpacing = spacing;
	}
}
