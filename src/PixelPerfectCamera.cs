/*
 * On wake, sizes an orthographic camera from the screen height and the native resolution's height.
 */
using UnityEngine;

public class PixelPerfectCamera : MonoBehaviour {

    // Public variables
    public static float pixelsToUnits = 1f;
    public static float scale = 1f;
    public Vector2 nativeResolution = new Vector2(1080, 1620);

    // Use this for initialization
    void Awake()
    {
        var camera = GetComponent<Camera>();

        if (camera.orthographic)
        {
            // Screen height cancels out, so the size is half the native height, 810 by default, on
            // any screen. For example, a 810-pixel screen gives scale 0.5 and size 405 / 0.5 =
            // 810.
            scale = Screen.height / nativeResolution.y;
           
            pixelsToUnits = scale;

            // Set the camera’s orthographic size
            camera.orthographicSize = (Screen.height / 2.0f) / pixelsToUnits;
        }
    }
}
