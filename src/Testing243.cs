/*
 * Starts a one-second shaking tween that lifts the assigned object when the scene begins.
 */
using UnityEngine;
using DG.Tweening;

public class Testing243 : MonoBehaviour
{
    public GameObject cube1;

    public RectTransform imageRectTransform;

    // Start is called before the first frame update
    void Start()
    {
        // The target is read once here: the current local position plus one on y.
        LeanTween.moveLocal(cube1, cube1.transform.localPosition + new Vector3(0, 1, 0), 1).setEaseShake();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
