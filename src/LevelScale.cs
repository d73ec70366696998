/*
 * Draws a random scale between bounds that move from the Begin values to the End values as game
 * level rises.
 */
using UnityEngine;

[System.Serializable]
public class LevelScale
{
    public float minScaleBegin;
    public float maxScaleBegin;
    public float minScaleEnd;
    public float maxScaleEnd;
    
    public float GetValue()
    {
        float level = Player.inst().GetGameLevel();

        // Mathf.Lerp clamps the level to 0..1.
        float minScale = Mathf.Lerp(minScaleBegin, minScaleEnd, level);
        float maxScale = Mathf.Lerp(maxScaleBegin, maxScaleEnd, level);
        
        float rand_scale = Random.Range(minScale, maxScale);
        return rand_scale;
    }
}
