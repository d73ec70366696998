/*
 * Groups one game mode's meteor settings: the small-meteor spread angle, the multi-shot count and
 * timing, and the time, force and scale ranges for small and big meteors.
 */
using UnityEngine;

[System.Serializable]
public class MeteorInfo
{
    public float minSmallAngle;
    public float maxSmallAngle;

    public int minSmallMultiCount;
    public int maxSmallMultiCount;
    public LevelTime m_smallMultiTime;

    public LevelTime m_smallTime;
    public LevelForce m_smallForce;
    public LevelScale m_smallScale;

    public LevelTime m_bigTime;
    public LevelForce m_bigForce;
    public LevelScale m_bigScale;
}
