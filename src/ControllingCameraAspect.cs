using UnityEngine;

/// <summary>
/// Letterboxes or pillarboxes the camera to a fixed 9:16 view, run once at start, so later window
/// resizes are not followed.
/// </summary>
public class ControllingCameraAspect : MonoBehaviour
{
    // Start is called before the first frame update
    void Start () {
        // set the desired aspectratio (hard-coded for 9:16)
        float targetaspect = ( float ) 9 / 16;

        // determine the game window's current aspect ratio
        float windowaspect = ( float ) Screen.width / Screen.height;

        // current viewport height should be scaled by this amount
        float scaleheight = windowaspect / targetaspect;

        // obtain camera component so we can modify its viewport
        Camera camera = GetComponent<Camera> ();


        // A window narrower than 9:16 keeps full width and centres a shorter viewport. Example:
        // 9:18 gives 0.5/0.5625 ≈ 0.889 height, y ≈ 0.056.
        if (scaleheight < 1.0f) {
            Rect rect = camera.rect;

            rect.width = 1.0f;
            rect.height = scaleheight;
            rect.x = 0;
            rect.y = ( 1.0f - scaleheight ) / 2.0f;

            camera.rect = rect;
        } else // add pillarbox
        {
            // A wider window keeps full height; width shrinks by the inverse ratio and is centred
            // horizontally.
            float scalewidth = 1.0f / scaleheight;

            Rect rect = camera.rect;

            rect.width = scalewidth;
            rect.height = 1.0f;
            rect.x = ( 1.0f - scalewidth ) / 2.0f;
            rect.y = 0;

            camera.rect = rect;
        }
    }
}
