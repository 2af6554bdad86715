using UnityEngine;

/// <summary>
/// Attaching this script to a camera will make it use the specified transform to calculate the viewport rectangle.
/// </summary>

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;
	
	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}
	
	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Screen y grows upward, so the rect starts at the bottom-right marker's y. With a
			// 1000 px screen, tl.y 800 and br.y 200, this gives y 0.2 and height 0.6.
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
			// Ortho size scales with the viewport's height fraction: fullSize 1 at height 0.6
			// gives 0.6.
			float size = fullSize * rect.height;

			if (rect != mCam.rect)
			{
				mCam.rect = rect;
			}

			if (mCam.orthographicSize != size)
			{
				mCam.orthographicSize = size;
			}
		}
	}
}
