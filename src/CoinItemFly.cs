/*
 * Animates a dropped coin in two legs: a curved hop to a random point near where it spawned, then,
 * after a pause, a flight to the gold counter image on the gameplay menu. The DOTween completion
 * callback of the first leg starts the coroutine that runs the second leg. The second leg's
 * completion calls the caller's callback and then hands the coin object to SpawnerManager for
 * removal. The sprite's sorting layer is "Camera" during the flight and "Default" once it lands.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;

public class CoinItemFly : MonoBehaviour
{

    #region Variable
    public Vector2 limitHorizontalDroping;
    public Vector2 limitVerticleDroping;

    public Ease dropMovingEase = Ease.OutBounce;
    public float dropingDurationSpeed = 0.5f;
    public float delayToMoveToUI = 2;
    #endregion

    public void Active(System.Action OnFinishPath)
    {
        StartDroping(OnFinishPath);
    }

    private void StartDroping(System.Action OnFinishPathToMoneyUI)
    {
        Vector2 dropPosition = GetDropPosition();
        List<Vector3> vectors = HA_MoveHelper.Instance.GetCurvePath(this.gameObject.transform.position, dropPosition, false);
        // The path goes through the points from HA_MoveHelper's curve, with straight segments
        // between them. It takes dropingDurationSpeed seconds with dropMovingEase, and only then
        // does the wait before the UI flight begin.
        transform.DOPath(vectors.ToArray(), dropingDurationSpeed, PathType.Linear).SetEase(dropMovingEase).OnComplete(() =>
        {
            StartCoroutine(IEMoveToMoneyUI(OnFinishPathToMoneyUI));
        });
    }

    //Check if drop position is too close to character, then will get more far position
    private Vector2 GetDropPosition()
    {
        Vector2 dropPosition = transform.position;
        // Only horizontal distance counts because both y values are zeroed. The start point equals
        // the coin's own position, so the loop always runs at least once. It keeps resampling
        // until the x offset is at least 1, so the horizontal limits must allow such offsets: with
        // (-2, 2), an offset of 0.4 is rejected and 1.3 is kept.
        while (HA_SpaceHelper.Instance.GetDistanceMahattan(new Vector2(transform.position.x, 0), new Vector2(dropPosition.x, 0)) < 1)
        {
            dropPosition = transform.position + new Vector3(UnityEngine.Random.Range(limitHorizontalDroping.x, limitHorizontalDroping.y), UnityEngine.Random.Range(limitVerticleDroping.x, limitVerticleDroping.y), 0);
        }
        return dropPosition;
    }

    private IEnumerator IEMoveToMoneyUI(System.Action OnFinishPath)
    {
        yield return new WaitForSeconds(delayToMoveToUI);
        GameObject coin = this.gameObject;
        coin.GetComponentInChildren<SpriteRenderer>().sortingLayerName = "Default";
        Vector3 tagetCoinPosition;
        // Takes the gold image's position as a screen point and projects it with the main camera
        // onto the plane of its rect, giving a world-space target for the coin.
        RectTransformUtility.ScreenPointToWorldPointInRectangle(Menu<GamePlayMenu>.Instance.goldTargetPosition.rectTransform, Menu<GamePlayMenu>.Instance.goldTargetPosition.transform.position, Camera.main, out tagetCoinPosition);
        Vector3[] paths = new Vector3[2];
        paths[0] = coin.transform.position;
        paths[1] = tagetCoinPosition;

        coin.GetComponentInChildren<SpriteRenderer>().sortingLayerName = "Camera";

        // SetSpeedBased turns 20 into a speed in world units per second, so the flight takes
        // longer the farther the coin is from the counter.
        coin.transform.DOPath(paths, 20f, PathType.Linear).SetSpeedBased().SetEase(Ease.Linear).OnComplete(() =>
        {
            coin.GetComponentInChildren<SpriteRenderer>().sortingLayerName = "Default";
            if (OnFinishPath != null)
            {
                OnFinishPath();
            }
            SpawnerManager.Instance.Destroy(coin);
        });
    }
}
