// Stand-in for the BlurBehind image effect: nothing is drawn; it keeps the viewport (in pixels) it would blur,
// the rendering camera's between SetViewport and ResetViewport, else the whole screen.
using UnityEngine;

public class BlurBehind : MonoBehaviour
{
    public static Rect s_Viewport = new Rect(0, 0, Screen.width, Screen.height);

    public static void SetViewport()
    {
        Camera camera = Camera.main;
        if (camera)
            s_Viewport = new Rect(0, 0, camera.pixelWidth, camera.pixelHeight);
    }

    public static void ResetViewport()
    {
        s_Viewport = new Rect(0, 0, Screen.width, Screen.height);
    }
}
