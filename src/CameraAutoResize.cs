/*
 * Letterboxes or pillarboxes the camera once, at start, so the visible area keeps an
 * aspect1:aspect2 ratio and stays centred in the window.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraAutoResize : MonoBehaviour
{
    public float aspect1 = 2f; // aspect1 / aspect2 is the target aspect ratio.
    public float aspect2 = 3f;

    private void Start()
    {
        float targetaspect = aspect1 / aspect2;
        float windowaspect = (float) Screen.width / Screen.height;
        // Example: a 2:3 target is 0.667 and a 1080x1920 screen is 0.5625, giving 0.84. That means
        // a height of 0.84 with bars of about 0.08 above and below.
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
            // Wider screens instead keep the full height, narrow the width and centre it
            // horizontally.
            float scalewidth = 1.0f / scaleheight;
            Rect rect = camera.rect;

            rect.width = scalewidth;
            rect.height = 1.0f;
            rect.x = (1.0f - scalewidth) / 2.0f;
            rect.y = 0;

            camera.rect = rect;
        }

    }
}
