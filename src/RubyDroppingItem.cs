/*
 * Awards bonusRubys after the ruby flies to the on-screen ruby counter. The value set through
 * SetItemValue is truncated to an int. Execute replaces the base timing: it waits for the Coin
 * component's fade interval and then tweens the object to the counter. Use adds the rubies only
 * when the tween completes, and the object is then returned to the spawner.
 */
using System.Collections;
using UnityEngine;
using System;
using DG.Tweening;
using System.Collections.Generic;

/// <summary>
/// Giving player ruby bonus from random percent amount based on some specific enemy droppings.
/// </summary>
public class RubyDroppingItem : DroppingItem
{
    [Header ("RubyDroppingItem")]
	public int bonusRubys;

    void Awake ()
    {
        droppingItem = DROPPING_ITEM.RUBY;
    }

    public override void Use ()
    {
        base.Use ();

        Finder.Instance.gamePlayerManager.AddGoldAndRuby (0,bonusRubys);
    }

    protected override IEnumerator Execute ()
    {
        // Uses the fade interval instead of intervalDelayUsing, and no lifeTime wait follows.
        yield return new WaitForSeconds (GetComponent <Coin> ().intervalFading);

        MoveToRubyUI (callbackCompleteMove: () => {
            Use ();
        });
    }

    public override void SetItemValue (float value)
    {
        base.SetItemValue (value);

        bonusRubys = (int)value;
    }
    
    private void MoveToRubyUI (Action callbackCompleteMove)
    {
        GameObject ruby = gameObject;

        ruby.GetComponentInChildren<SpriteRenderer>().sortingLayerName = "Default";

        Vector3 targetWorldPos;

		// Converts the UI target's position into a world point on its rect's plane, so the tween
		// ends over the counter.
		RectTransformUtility.ScreenPointToWorldPointInRectangle (Menu<GamePlayMenu>.Instance.rubyTargetPosition.rectTransform, Menu<GamePlayMenu>.Instance.rubyTargetPosition.transform.position, Camera.main, out targetWorldPos);

        Vector3 [] path = new Vector3 [2];
        path [0] = ruby.transform.position;
        path [1] = targetWorldPos;

        // The sprite draws on the Camera sorting layer during the flight and returns to Default on
        // completion.
        ruby.GetComponentInChildren<SpriteRenderer>().sortingLayerName = "Camera";

        // SetSpeedBased makes 20 a speed in units per second, so flight time grows with distance.
        ruby.transform.DOPath(path, 20f)
			.SetSpeedBased (true)
			.SetEase (Ease.Linear)
			.OnComplete (() => {
                // Rubies are credited before the object is despawned, so the callback runs while
                // the ruby still exists.
                ruby.GetComponentInChildren<SpriteRenderer>().sortingLayerName = "Default";
                if (callbackCompleteMove != null) {
                    callbackCompleteMove ();
                }

				SpawnerManager.Instance.Destroy (ruby);
			});
    }
}
