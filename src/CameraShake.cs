using UnityEngine;

// Shakes the camera around its position; the shake fades by the decay every frame
public class CameraShake : MonoBehaviour
{
    private Vector3 originPosition;
    private Vector3 shakeAxis;
    private float shakeIntensity;
    private float shakeDecay;

    private void Update()
    {
        if (shakeIntensity <= 0f)
            return;

        var offset = new Vector3(Random.Range(-1f, 1f) * shakeAxis.x, Random.Range(-1f, 1f) * shakeAxis.y, Random.Range(-1f, 1f) * shakeAxis.z);
        transform.position = originPosition + offset * shakeIntensity;
        shakeIntensity -= shakeDecay;

        if (shakeIntensity <= 0f)
            transform.position = originPosition;
    }

    public void ShakeCamera(float decay, float amplitude)
    {
        ShakeCamera(decay, amplitude, new Vector3(1f, 1f, 0f));
    }

    public void ShakeCamera(float decay, float amplitude, Vector3 axis)
    {
        // A shake that starts during another one keeps the first one's resting position
        if (shakeIntensity <= 0f)
            originPosition = transform.position;

        shakeDecay = decay;
        shakeIntensity = amplitude;
        shakeAxis = axis;
    }
}
