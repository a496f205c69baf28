// Stand-in for the EZ GUI library: sprites and controls (buttons, toggle buttons, progress bar, slider) and their input.
using System.Reflection;
using UnityEngine;

public interface IUIObject
{
	GameObject gameObject { get; }
}

public struct POINTER_INFO
{
	public enum INPUT_EVENT
	{
		TAP
	}

	public INPUT_EVENT evt;
	public IUIObject targetObj;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public class UIManager : MonoBehaviour
{
}

public class AutoSpriteBase : MonoBehaviour
{
	private Color color = Color.white;
	private Texture pixelToUVTexture;
	private Texture2D texture;

	/// <summary>
	/// This stub only stores the color in a field; EZ GUI's SetColor also recolors the sprite's
	/// mesh.
	/// </summary>
	public void SetColor(Color c)
	{
		color = c;
	}

	public void SetPixelToUV(Texture tex)
	{
		pixelToUVTexture = tex;
	}

	public void SetTexture(Texture2D tex)
	{
		texture = tex;
	}
}

public class AutoSpriteControlBase : AutoSpriteBase, IUIObject
{
	public string methodToInvoke = string.Empty;
	public MonoBehaviour scriptWithMethodToInvoke;
	public bool controlIsEnabled = true;
	private string text = string.Empty;
	private EZInputDelegate inputDelegate;

	public object Data { get; set; }

	// The control's child SpriteText if it has one.
	public string Text
	{
		get
		{
			SpriteText label = GetComponentInChildren<SpriteText>();
			return label != null ? label.Text : text;
		}
		set
		{
			SpriteText label = GetComponentInChildren<SpriteText>();
			if (label != null)
			{
				label.Text = value;
			}
			else
			{
				text = value;
			}
		}
	}

	public void SetInputDelegate(EZInputDelegate del)
	{
		inputDelegate = del;
	}

	// A tap: the input delegate gets it with this control as targetObj, then methodToInvoke is called.
	public virtual void OnInput(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP || !gameObject.active || !controlIsEnabled)
		{
			return;
		}

		ptr.targetObj = this;
		if (inputDelegate != null)
		{
			inputDelegate(ref ptr);
		}
		EZMethod.Invoke(scriptWithMethodToInvoke, methodToInvoke);
	}
}

public class UIButton : AutoSpriteControlBase
{
	public bool Animating
	{
		get { return animation != null && animation.isPlaying; }
	}
}

public class UIStateToggleBtn : AutoSpriteControlBase
{
	// State names; the first one is the initial state.
	public string[] states;
	private int state;

	public string StateName
	{
		get { return states[state]; }
	}

	public void SetToggleState(string stateName)
	{
		for (int i = 0; i < states.Length; i++)
		{
			if (states[i] == stateName)
			{
				state = i;
				return;
			}
		}
	}

	public override void OnInput(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && gameObject.active && controlIsEnabled)
		{
			state = (state + 1) % states.Length;
		}
		base.OnInput(ref ptr);
	}
}

public class UIProgressBar : AutoSpriteBase
{
	public float Value;
}

public class UISlider : AutoSpriteBase
{
	public string methodToInvoke = string.Empty;
	public MonoBehaviour scriptWithMethodToInvoke;
	private float value;

	public float Value
	{
		get { return value; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == this.value)
			{
				return;
			}
			this.value = v;
			EZMethod.Invoke(scriptWithMethodToInvoke, methodToInvoke);
		}
	}
}

static class EZMethod
{
	public static void Invoke(MonoBehaviour script, string method)
	{
		if (script == null || string.IsNullOrEmpty(method))
		{
			return;
		}
		script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(script, null);
	}
}
