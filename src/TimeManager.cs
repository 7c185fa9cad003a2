/*
 * The game's time switch: scale 0 pauses the game, 1 runs it, through Time.timeScale.
 */
using UnityEngine;

public static class TimeManager {
    public static float scale {
        get { return Time.timeScale; }
        set { Time.timeScale = value; }
    }
}
