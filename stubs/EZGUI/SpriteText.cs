// Stand-in for the EZ GUI library: SpriteText, a text label (keeps its text and settings; nothing is drawn).
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public enum Alignment_Type
	{
		Center
	}

	public string text = string.Empty;
	public bool multiline = true;
	private Color color = Color.white;
	private float characterSize = 1.0f;
	private float characterSpacing = 1.0f;
	private float lineSpacing = 1.1f;
	private Alignment_Type alignment;

	public string Text
	{
		get { return text; }
		set { text = value; }
	}

	public Color Color
	{
		set { SetColor(value); }
	}

	public float CharacterSpacing
	{
		set { characterSpacing = value; }
	}

	public void SetColor(Color c)
	{
		color = c;
	}

	public void SetCharacterSize(float size)
	{
		characterSize = size;
	}

	public void SetLineSpacing(float spacing)
	{
		lineSpacing = spacing;
	}

	public void SetAlignment(Alignment_Type a)
	{
		alignment = a;
	}
}
