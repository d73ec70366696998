using UnityEngine;

/// <summary>
/// Per-mode energy tuning: level-scaled launch force and time between energies.
/// </summary>
[System.Serializable]
public class EnergyInfo
{
    public LevelForce m_energyForce;
    public LevelTime m_energyTime;
}
