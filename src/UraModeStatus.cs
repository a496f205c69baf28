/*
 * Holds references to a slider, a text and toggle buttons for one list row.
 */
using UnityEngine;

public class UraModeStatus : MonoBehaviour
{
	public UISlider slider;
	public SpriteText text;
	public UIStateToggleBtn sliderDesc;
	public UIStateToggleBtn[] stars;
}
