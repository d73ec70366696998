/// <summary>
/// Holds one ship's upgrade state: whether it is usable, its price and three upgrade point counts.
/// Each current stat is the ship's minimum from refShipInfo plus the value ShipInfoMgr gives for
/// its points, and each ratio divides that stat by the ship's maximum and caps it at 1. WriteData
/// and ReadData move five fields in a fixed order. After reading, any stat above its maximum has
/// its points reset to the ship's max point count. refShipInfo is not saved, so it must be set
/// before any stat call or ReadData. Example: minimum 2, point value 3 and maximum 4 give a current
/// stat of 5 and a ratio of 1.0.
/// </summary>
[System.Serializable]
public class PlayerShipData
{
    // 외부에서 읽기만 함. 데이터를 복구하기 위해 저장하지 않음.
    public ShipInfo refShipInfo;
    public readonly int m_index = -1;
    public bool         m_isUsable;
    public int          m_shipPrice;

    // 포인트는 현재 포인트이고 ratio는 이에 해당하는 비율임
    public int          m_horzAccelPoint;
    public int          m_horzSpeedPoint;
    public int          m_hpPoint;


    public PlayerShipData(int _index)
    {
        m_index = _index;
    }

    public float GetCurrHorzAccel()
    {
        float minval = refShipInfo.m_minHorzAccel;
        float pointval = ShipInfoMgr.GetHorzAccelPointValue(m_horzAccelPoint);
        float reval = minval + pointval;
        return reval;
    }

    public float GetHorzAccelRatio()
    {
        float curr = GetCurrHorzAccel();
        float ratio = curr / refShipInfo.m_maxHorzAccel;
        if (ratio > 1.0f)
            ratio = 1.0f;
        return ratio;
    }

    public float GetCurrHorzSpeed()
    {
        float minval = refShipInfo.m_minHorzSpeed;
        float pointval = ShipInfoMgr.GetHorzSpeedPointValue(m_horzSpeedPoint);
        float reval = minval + pointval;
        return reval;
    }

    public float GetHorzSpeedRatio()
    {
        float curr = GetCurrHorzSpeed();
        float ratio = curr / refShipInfo.m_maxHorzSpeed;
        if (ratio > 1.0f)
            ratio = 1.0f;
        return ratio;
    }

    public int GetCurrHp()
    {
        int minval = refShipInfo.m_minHp;
        int pointval = ShipInfoMgr.GetHpPointValue(m_hpPoint);
        int reval = minval + pointval;
        return reval;
    }

    public float GetHpRatio()
    {
        int curr = GetCurrHp();
        float ratio = (float)curr / (float)refShipInfo.m_maxHp;
        if (ratio > 1.0f)
            ratio = 1.0f;
        return ratio;
    }

    public void WriteData(ByteBuffer _bb)
    {
        _bb.Write(m_isUsable);
        _bb.Write(m_shipPrice);
        _bb.Write(m_horzAccelPoint);
        _bb.Write(m_horzSpeedPoint);
        _bb.Write(m_hpPoint);
    }

    public void ReadData(ByteBuffer _bb)
    {
        _bb.Read(out m_isUsable);
        _bb.Read(out m_shipPrice);
        _bb.Read(out m_horzAccelPoint);
        _bb.Read(out m_horzSpeedPoint);
        _bb.Read(out m_hpPoint);

        #region [1] 범위검사
        float accel = GetCurrHorzAccel();
        float speed = GetCurrHorzSpeed();
        float hp = GetCurrHp();

        if (accel > refShipInfo.m_maxHorzAccel)
            m_horzAccelPoint = refShipInfo.GetHorzAccelMaxPoints();
        if (speed > refShipInfo.m_maxHorzSpeed)
            m_horzSpeedPoint = refShipInfo.GetHorzSpeedMaxPoints();
        if (hp > refShipInfo.m_maxHp)
            m_hpPoint = refShipInfo.GetHpMaxPoints();
        #endregion
    }
}
