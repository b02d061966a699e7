/*
 * Flies a thrown item from where it stands to ToPosition at a fixed speed. Seen from above, the
 * throw's height shows as a scale that grows to arcScale halfway and shrinks back on landing.
 * OnCompleteMoving gets the landing point.
 */
using System;
using System.Collections;
using UnityEngine;

public class NormalGrenadeMover : MonoBehaviour
{
    public float speed = 10f;
    public float arcScale = 1.5f;

    public Action<Vector2> OnCompleteMoving;

    private Vector2 toPosition;

    public Vector2 ToPosition
    {
        get { return toPosition; }
        set { toPosition = value; }
    }

    public void Move()
    {
        StartCoroutine(IE_Move());
    }

    private IEnumerator IE_Move()
    {
        Vector3 fromPosition = gameObject.transform.position;
        Vector3 endPosition = new Vector3(toPosition.x, toPosition.y, fromPosition.z);
        Vector3 baseScale = gameObject.transform.localScale;
        float duration = (endPosition - fromPosition).magnitude / speed;
        float timer = 0f;

        while (timer < duration)
        {
            timer += Time.deltaTime;
            float progress = Mathf.Clamp01(timer / duration);
            gameObject.transform.position = Vector3.Lerp(fromPosition, endPosition, progress);
            // 4p(1-p) rises from 0 to 1 halfway and falls back to 0 on landing.
            float height = 4f * progress * (1f - progress);
            gameObject.transform.localScale = baseScale * Mathf.Lerp(1f, arcScale, height);
            yield return null;
        }

        gameObject.transform.position = endPosition;
        gameObject.transform.localScale = baseScale;

        if (OnCompleteMoving != null)
        {
            OnCompleteMoving(endPosition);
        }
    }
}
