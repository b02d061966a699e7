using UnityEngine;
using UnityEngine.UI;

// A button tutorial whose screen stays in place while a finger moves over the button.
public class FingerButtonTut : ButtonTut
{
    public Transform finger;
    public Vector3 fingerOffset;

    protected override void PointAt(Button target)
    {
        finger.position = target.transform.position + fingerOffset;
    }
}
