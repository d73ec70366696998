/*
 * Draws a random force between bounds that move from the Begin values to the End values as game
 * level rises.
 */
using UnityEngine;

[System.Serializable]
public class LevelForce
{
    public float minForceBegin;
    public float maxForceBegin;
    public float minForceEnd;
    public float maxForceEnd;

    public float GetValue()
    {
        float level = Player.inst().GetGameLevel();

        // Mathf.Lerp clamps the level to 0..1, so higher levels use the End values.
        float minForce = Mathf.Lerp(minForceBegin, minForceEnd, level);
        float maxForce = Mathf.Lerp(maxForceBegin, maxForceEnd, level);

        float rand_force = Random.Range(minForce, maxForce);
        
        return rand_force;
    }
}
