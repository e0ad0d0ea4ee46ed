/*
 * Fits the camera viewport to 16:9, letterboxing or pillarboxing, and recomputes only when the
 * screen size changes. Outside the editor it also clears the whole screen to black before culling,
 * so the bars stay black.
 */
using UnityEngine;

public class CameraResolution : MonoBehaviour
{
    int ScreenSizeX = 0;
    int ScreenSizeY = 0;

    void RescaleCamera()
    {
        if (Screen.width == ScreenSizeX && Screen.height == ScreenSizeY)
            return;

        float targetaspect = 16.0f / 9.0f;
        float windowaspect = (float)Screen.width / (float)Screen.height;
        // For example, a 4:3 window gives 1.333 / 1.778 = 0.75, a 0.75 tall viewport with 0.125
        // bars above and below. A 21:9 window gives 1.3125, a width of about 0.762 with bars of
        // about 0.119 on each side.
        float scaleheight = windowaspect / targetaspect;

        Camera camera = GetComponent<Camera>();

        if (scaleheight < 1.0f)
        {
            Rect rect = camera.rect;

            rect.width = 1.0f;
            rect.height = scaleheight;
            rect.x = 0;
            rect.y = (1.0f - scaleheight) / 2.0f;

            camera.rect = rect;
        }
        else
        {
            float scalewidth = 1.0f / scaleheight;

            Rect rect = camera.rect;

            rect.width = scalewidth;
            rect.height = 1.0f;
            rect.x = (1.0f - scalewidth) / 2.0f;
            rect.y = 0;

            camera.rect = rect;
        }

        ScreenSizeX = Screen.width;
        ScreenSizeY = Screen.height;
    }

    void OnPreCull()
    {
        if (Application.isEditor) return;
        Rect viewportRect = Camera.main.rect;

        // The viewport is widened to full screen only so GL.Clear covers the bars too, then
        // restored.
        Camera.main.rect = new Rect(0, 0, 1, 1);
        GL.Clear(true, true, Color.black);

        Camera.main.rect = viewportRect;
    }

    void Start()
    {
        RescaleCamera();
    }

    void Update()
    {
        RescaleCamera();
    }
}
