/*
 * Draws a random time in seconds between bounds that shift from the Begin to the End values as
 * game level rises.
 */
using UnityEngine;

[System.Serializable]
public class LevelTime
{
    public float minTimeBegin;
    public float maxTimeBegin;
    public float minTimeEnd;
    public float maxTimeEnd;

    public float GetValue()
    {
        float level = Player.inst().GetGameLevel();

        float minTime = Mathf.Lerp(minTimeBegin, minTimeEnd, level);
        float maxTime = Mathf.Lerp(maxTimeBegin, maxTimeEnd, level);

        // Equal bounds give a fixed time, as with normal-mode energy.
        float rand_time = Random.Range(minTime, maxTime);
        return rand_time;
    }
}
