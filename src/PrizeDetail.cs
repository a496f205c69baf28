/*
 * Shows the prize detail camera's target texture on this object's material, finding the camera by
 * the name GUIPrizeDetailCamera when none is assigned.
 */
using UnityEngine;

public class PrizeDetail : MonoBehaviour
{
	public Camera PrizeDetailCamera;
	public RenderTexture RenderedTexture;
	
	// Use this for initialization
	void Start ()
	{
		if (PrizeDetailCamera == null)
		{
			GameObject cameraNode = GameObject.Find ("GUIPrizeDetailCamera");
			if (cameraNode != null)
			{
				PrizeDetailCamera = cameraNode.GetComponent<Camera>();
			}
		}
		
		if (PrizeDetailCamera != null)
		{
			renderer.material.mainTexture = PrizeDetailCamera.targetTexture;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The lookup is retried every frame until a camera is found, and the texture is reassigned
		// every frame, so it follows any change of the camera's target.
		if (PrizeDetailCamera == null)
		{
			GameObject cameraNode = GameObject.Find ("GUIPrizeDetailCamera");
			if (cameraNode != null)
			{
				PrizeDetailCamera = cameraNode.GetComponent<Camera>();
			}
		}
		
		if (PrizeDetailCamera != null)
		{
			renderer.material.mainTexture = PrizeDetailCamera.targetTexture;
		}
	}
}
