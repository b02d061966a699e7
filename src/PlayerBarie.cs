/*
 * Tints the sprite red for 0.2 seconds each time ShowBarieTakeDamageColor is called, then back to
 * white; ResetBarie sets white at once.
 */
using System.Collections;
using UnityEngine;

public class PlayerBarie : MonoBehaviour
{
    private SpriteRenderer playerBarieRenderer;
    private IEnumerator coroutineTakeDamageColor;

    private void Awake()
    {
        playerBarieRenderer = gameObject.GetComponent<SpriteRenderer>();
    }

    public void ShowBarieTakeDamageColor()
    {
        // Stopping the running flash first means a new hit restarts the full 0.2 s, instead of an
        // older coroutine turning the sprite white early.
        if (coroutineTakeDamageColor != null)
            StopCoroutine(coroutineTakeDamageColor);
        coroutineTakeDamageColor = IE_DoTakeDamageColor();
        StartCoroutine(coroutineTakeDamageColor);
    }
    private IEnumerator IE_DoTakeDamageColor()
    {
        playerBarieRenderer.color = Color.red;
        yield return new WaitForSeconds(0.2f);
        playerBarieRenderer.color = Color.white;
    }

    public void ResetBarie()
    {
        playerBarieRenderer.color = Color.white;
    }

}
