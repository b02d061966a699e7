/*
 * Moves trans along the waypoints of its DOTweenPath when the play button is clicked, logging and
 * storing each waypoint index the tween reaches. Start must run before any click, because it
 * fetches the waypoint list. Update maps function keys to calls on the path tween, or on every
 * tween targeting trans.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class TestReverseDoPath : MonoBehaviour
{
    public UnityEngine.UI.Button btnPlay;

    public Transform trans;

    Tween pathTween;

    bool isCompleted;

    bool isKilled;

    /// <summary>
    /// Same list object as the DOTweenPath's wps, so reversing it reorders that component's
    /// waypoints too.
    /// </summary>
    List<Vector3> fullWps;

    /// <summary>
    /// Stays -1 until the first waypoint change, and Reverse's killed branch does nothing while it
    /// is negative.
    /// </summary>
    int currentIndex = -1;

    void Start()
    {
        btnPlay.onClick.AddListener(HandleOnClickedPlayBtn);

        this.fullWps = trans.GetComponent<DOTweenPath>().wps;
    }

    void HandleOnClickedPlayBtn()
    {
        // Each click starts a new 8-second tween and overwrites pathTween, so F2, F3 and F9 reach
        // only the latest one.
        this.pathTween = this.trans
            .DOPath(this.fullWps.ToArray(), 8, PathType.CatmullRom, PathMode.Full3D, 10)
            .OnComplete(() => {
                this.isCompleted = true;
            })
            .OnKill(() => {
                this.isKilled = true;
            })
            .OnWaypointChange(HandleOnWaypointChanged);
    }

    void HandleOnWaypointChanged(int value)
    {
        Debug.Log($"This is index: {value}");
        this.currentIndex = value;
    }

    void Reverse()
    {
        if (this.isKilled)
        {
            if (this.currentIndex < 0)
                return;

            // Keeps the waypoints before the one last reached. With currentIndex 3 this keeps
            // indices 0, 1 and 2, in reverse order so the path is retraced.
            List<Vector3> subWps = this.fullWps.GetRange(0, this.currentIndex);
            subWps.Reverse();

            this.trans
                .DOPath(subWps.ToArray(), 8, PathType.CatmullRom, PathMode.Full3D, 10)
                .OnComplete(() => {
                    this.isCompleted = true;
                })
                .OnKill(() => {
                    this.isKilled = true;
                });
        }
        else
        {
            if (this.isCompleted)
            {
                // Reverses in place, so later plays and reversals use the flipped order.
                this.fullWps.Reverse();

                this.trans
                    .DOPath(this.fullWps.ToArray(), 8, PathType.CatmullRom, PathMode.Full3D, 10)
                    .OnComplete(() => {
                        this.isCompleted = true;
                    })
                    .OnKill(() => {
                        this.isKilled = true;
                    });
            }
            else
            {
                this.trans.DOTogglePause();
                this.trans.DOFlip();
            }
        }
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.F2))
            this.pathTween.Kill();

        if (Input.GetKeyUp(KeyCode.F3))
            this.pathTween.TogglePause();
        
        if (Input.GetKeyUp(KeyCode.F5))
            this.trans.DOFlip();
        
        if (Input.GetKeyUp(KeyCode.F6))
            this.trans.DORewind();
        
        if (Input.GetKeyUp(KeyCode.F7))
            this.trans.DOPlay();
        
        if (Input.GetKeyUp(KeyCode.F8))
        {
            this.trans.DOTogglePause();
            this.trans.DOFlip();
        }

        if (Input.GetKeyUp(KeyCode.F9))
        {
            // Killing first fires OnKill, which sets isKilled so Reverse takes the partial-path
            // branch.
            pathTween.Kill();
            this.Reverse();
        }

        if (Input.GetKeyUp(KeyCode.F10))
        {
            this.Reverse();
        }
    }
}
