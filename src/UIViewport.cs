using UnityEngine;

/// <summary>
/// This script makes it possible to change what the camera looks at, have objects scale depending on screen size or create advanced isometric effects.
/// For it to work, simply insert another camera into the Source Camera field, and a reference object into Top Left and Bottom Right fields.
/// The script will then force the camera it's attached to to be within those specified bounds.
/// For isometric effects, you can attach this script to a camera that has an isosceles triangle as its top left and bottom right reference objects,
/// then script that one to only render objects within its bounds.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	private Camera mCam;

	/// <summary>
	/// Auto-locate the source camera.
	/// </summary>

	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	/// <summary>
	/// Update the camera's rect and orthographic size every frame.
	/// </summary>

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 topLeftOnScreen = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 bottomRightOnScreen = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Viewport rect in 0..1 screen fractions; y starts at bottomRight because screen y
			// grows upward. Example: 1000x500 screen, corners at (100,400) and (300,100) give
			// (0.1, 0.2, 0.2, 0.6).
			Rect rect = new Rect(topLeftOnScreen.x / Screen.width,
				bottomRightOnScreen.y / Screen.height,
				(bottomRightOnScreen.x - topLeftOnScreen.x) / Screen.width,
				(topLeftOnScreen.y - bottomRightOnScreen.y) / Screen.height);

			// Scales ortho size with the rect's height fraction, e.g. 1 * 0.6 = 0.6.
			float newSize = fullSize * rect.height;

			// Assigns only on change.
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != newSize) mCam.orthographicSize = newSize;
		}
	}
}
