/*
 * Sets up the attached camera as an orthographic camera with half-height equal to half the screen
 * in pixels, so one world unit spans one pixel. It places the camera at z -100 and multiplies its
 * projection by the ratio of the real screen size to BF2Global.ScreenW and ScreenH. It registers
 * itself in shared until it is destroyed, except during application quit.
 */
using UnityEngine;

public class FloatZoomCamera : MonoBehaviour
{
    public static FloatZoomCamera shared = null;
    public static Vector3 UIStartingPosCenter = Vector3.zero;

    void Awake()
    {
        shared = this;

        camera.orthographic = true;
        camera.orthographicSize = Screen.height * 0.5f;

        //0 0 -100
        transform.position = new Vector3(0, 0, -100.0f);
        camera.nearClipPlane = 0.0f;
        camera.farClipPlane = 1000.0f;

        Matrix4x4 projMatrix = Matrix4x4.identity;
        // The ratio scales x and y only. It is multiplied after the existing projection, so it
        // applies to coordinates before the orthographic projection.
        Vector3 scale = new Vector3(Screen.width / BF2Global.ScreenW, Screen.height / BF2Global.ScreenH, 1.0f);
        projMatrix.SetTRS(Vector3.zero, Quaternion.identity, scale);
        camera.projectionMatrix = camera.projectionMatrix * projMatrix;
    }

    //-------------------------------------------------------------------------
    void OnDestroy()
    {
        // Skipped during application quit, so shared keeps its value then.
        if (BF2Global.bOnApplicationQuit == true)
            return;

        shared = null;
    }
}
