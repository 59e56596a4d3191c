using UnityEngine;

/// <summary>
/// Attaching this script to a camera makes it possible to adjust the viewing rectangle using two transforms.
/// The rectangle will be adjusted as the 'top left' and 'bottom right' transforms are moved around.
/// When used in conjunction with anchors, this makes it possible to create dynamically positioned and sized
/// elements, useful for things such as mini-map views, char status panels, or even resizable chat windows.
/// This script also works well with ActiveAnimations.
/// </summary>

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
    /// <summary>
    /// When left empty, Start fills this with Camera.main; the markers are projected through this
    /// camera.
    /// </summary>
    public Camera sourceCamera;     // Useful for Pseudo Reflections, use main camera if possible to reduce drawcalls
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1f;

    Camera mCam;

    void Start ()
    {
        mCam = GetComponent<Camera>();
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

    /// <summary>
    /// Runs in LateUpdate so marker positions changed during Update are already applied.
    /// </summary>
    void LateUpdate ()
    {
        if (topLeft != null && bottomRight != null)
        {
            Vector3 topLeftScreen = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 bottomRightScreen = sourceCamera.WorldToScreenPoint(bottomRight.position);

            // Normalized rect with a bottom-left origin, so y comes from bottomRight. On a
            // 1000x500 screen, markers at (100,400) and (600,100) give (0.1, 0.2, 0.5, 0.6).
            Rect rect = new Rect(
                topLeftScreen.x / Screen.width,
                bottomRightScreen.y / Screen.height,
                (bottomRightScreen.x - topLeftScreen.x) / Screen.width,
                (topLeftScreen.y - bottomRightScreen.y) / Screen.height);

            float size = fullSize * rect.height;

            // Properties are only assigned when they differ.
            if (rect != mCam.rect) mCam.rect = rect;
            if (mCam.orthographicSize != size) mCam.orthographicSize = size;
        }
    }
}
