/*
 * Selects how a session runs: level play, intro, or combo mode.
 */
using UnityEngine;

public enum PlayMode
{
    LEVEL,
    INTRO,
    COMBO
}
