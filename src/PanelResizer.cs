/*
 * On Awake, scales the panel once by the screen aspect plus 0.4, moves it down by the camera's
 * orthographic size times (aspect - 1), then removes this component.
 */
using UnityEngine;

public class PanelResizer : MonoBehaviour {

	public float AdjustMentSize = 0.05f ;
	// Use this for initialization
	void Awake(){
		float aspect = (float)Screen.width / (float)Screen.height;
		
		aspect += 0.4f;
		
		{
			Vector3 defScale = gameObject.transform.localScale;
			Vector3 scale = new Vector3(aspect * defScale.x, aspect * defScale.y, 1.0f);
			gameObject.transform.localScale = scale;
		}

		// For example, 16:9 gives about 2.18, so with an orthographic size of 5 the panel moves
		// down about 5.9.
		float yDelta = transform.root.camera.orthographicSize * (aspect - 1) * -1;
		transform.Translate(0.0f, yDelta , 0.0f);

		Destroy(this);
	}
}
