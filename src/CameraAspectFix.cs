/*
 * Runs once at start: when the screen is narrower than the target width-to-height ratio, it
 * enlarges the orthographic camera size so the full width stays visible, and shifts the camera
 * vertically to compensate.
 */
using UnityEngine;

public class CameraAspectFix : MonoBehaviour
{
    public Camera camera;
    public float width = 1280;
    public float height = 720;

    // Use this for initialization
    private void Start()
    {
        float screenRatio = width / height;
        if (camera.aspect < screenRatio)
        {
            float originalSize = camera.orthographicSize;
            float realHeight = (Screen.height / originalSize / 2f);
            // With a 16:9 target on a 4:3 screen, the size grows by 1.778 / 1.333, about 1.33
            // times.
            camera.orthographicSize = screenRatio / camera.aspect * originalSize;
            Vector3 pos = camera.transform.position;
            float scale = realHeight * camera.orthographicSize * 2;
            camera.transform.position = new Vector3(pos.x, pos.y + ((scale - Screen.height) / 2f) / 200f, pos.z);
        }
    }
}
