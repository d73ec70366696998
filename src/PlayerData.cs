/*
 * Stores the player profile: counters, scores, the selected ship and per-ship upgrade data. The
 * constructor sets the static instance, resets to defaults with one PlayerShipData per ShipInfoMgr
 * ship, builds a user id from the device model and current time, and then calls LoadData. SaveData
 * writes the fields in a fixed order into a ByteBuffer and stores it as base64 under "dodge_pd".
 * LoadData reads them back in the same order, so the two sequences must change together.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class PlayerData
{
    /// <summary>
    /// Packed as three 4-bit parts: major in bits 8-11, minor in bits 4-7, hotfix in bits 0-3.
    /// </summary>
    private const int           m_appDataVersion = 0x0100;
    /// <summary>
    /// Replaced by the first value LoadData reads; it stays the app version when no profile is
    /// saved.
    /// </summary>
    private int                 m_loadDataVersion = m_appDataVersion;
    public int LoadDataVersion { get { return m_loadDataVersion; } }

    private string              m_userId;
    public string UserId { get { return m_userId; } }

    public int m_gameStartCount;
    public int m_gameCount;
    public int m_continue_1;
    public int m_continue_2;
    public int m_retryCount;
    public int m_selectedShip;
    public long m_bestScore;
    public long m_stdTotalScore;    // $ 표시로 사용됨
    public long m_totalPoints;    
    public long m_upgradePoint;
    public int m_tutorialShow;

    public int m_totalPlaySeconds;

    [SerializeField]
    private List<PlayerShipData>    m_listShipData =
        new List<PlayerShipData>();

    /// <summary>
    /// One buffer shared by SaveData and LoadData. Save clears it and load replaces its content
    /// before either one uses it.
    /// </summary>
    private ByteBuffer              m_bb = new ByteBuffer(4096);

    public PlayerData()
    {
        // Set before ResetPlayerData and LoadData run, and each new PlayerData replaces the
        // previous static instance.
        _inst = this;
        ResetPlayerData();

        //new userid
        string timestr = System.DateTime.Now.ToString("dd_MM_yy_HH_mm_ss_ff");
        // LoadData replaces this id with the stored "dodge_id" value when one exists; otherwise it
        // stores this id under that key.
        m_userId = SystemInfo.deviceModel + timestr;

        LoadData();
    }

    #region [0] Static Manager
    public static PlayerData _inst = null;
    public static PlayerData inst() {
        return _inst;
    }
    #endregion


    #region [A] Version String Generator
    public string GetDataVersionString()
    {
        // Example: 0x0100 gives major 1, minor 0 and hotfix 0, so the string is "1.0.0".
        int major = (m_loadDataVersion & 0x0f00) >> 8;
        int minor = (m_loadDataVersion & 0x00f0) >> 4;
        int hotfix = (m_loadDataVersion & 0x000f);
        string ret = string.Format("{0}.{1}.{2}", major, minor, hotfix);
        return ret;
    }
    #endregion


    #region [B] PlayerData Access Functions
    public void ResetPlayerData()
    {
        m_gameStartCount = 0;
        m_gameCount = 0;
        m_continue_1 = 0;
        m_continue_2 = 0;
        m_retryCount = 0;

        m_selectedShip = 0;
        m_bestScore = 0;
        m_stdTotalScore = 0;
        m_totalPoints = 0;
        m_upgradePoint = 0;
        m_tutorialShow = 0;

        m_totalPlaySeconds = 0;

        #region [1] ship 데이터 초기화
        // ShipInfoMgr must already be set up, because its ship count decides how many ship entries
        // exist.
        int shipCount = ShipInfoMgr.inst().ShipCount;
        m_listShipData.Clear();
        for (int i = 0; i < shipCount; ++i)
        {
            PlayerShipData data = new PlayerShipData(i);
            SetDefaultShipData(i, data);
            m_listShipData.Add(data);
        }
        #endregion

    }

    public PlayerShipData GetSelectedShipData()
    {
        // m_selectedShip comes straight from saved data, and a value outside the list throws.
        PlayerShipData ret = m_listShipData[m_selectedShip];
        return ret;
    }

    public PlayerShipData GetShipData(int _index)
    {
        PlayerShipData ret = m_listShipData[_index];
        return ret;
    }

    void SetDefaultShipData(int _index, PlayerShipData _sd)
    {
        // Only indexes 0 to 2 get defaults: ship 0 is usable, ships 1 and 2 are not, and all their
        // points are zero. Other indexes keep refShipInfo null.
        switch (_index)
        {
        case 0:
            SetShip_0(_sd);
            break;
        case 1:
            SetShip_1(_sd);
            break;
        case 2:
            SetShip_2(_sd);
            break;
        }
    }

    void SetShip_0(PlayerShipData _sd)
    {
        _sd.refShipInfo = ShipInfoMgr.inst().GetShipInfo(0);
        _sd.m_isUsable = true;
        _sd.m_horzAccelPoint = 0;
        _sd.m_horzSpeedPoint = 0;
        _sd.m_hpPoint = 0;
    }

    void SetShip_1(PlayerShipData _sd)
    {
        _sd.refShipInfo = ShipInfoMgr.inst().GetShipInfo(1);
        _sd.m_isUsable = false;
        _sd.m_horzAccelPoint = 0;
        _sd.m_horzSpeedPoint = 0;
        _sd.m_hpPoint = 0;
    }

    void SetShip_2(PlayerShipData _sd)
    {
        _sd.refShipInfo = ShipInfoMgr.inst().GetShipInfo(2);
        _sd.m_isUsable = false;
        _sd.m_horzAccelPoint = 0;
        _sd.m_horzSpeedPoint = 0;
        _sd.m_hpPoint = 0;
    }

    public long AddStdTotalScore(long _stdScore)
    {
        // Updates the static instance, which need not be this object.
        inst().m_stdTotalScore += _stdScore;
        return inst().m_stdTotalScore;
    }

    public override string ToString()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        sb.Append(" playerdata");
        sb.Append(" DataVersion:" + m_loadDataVersion);
        sb.Append(" gameStartCount:" + m_gameStartCount);
        sb.Append(" gameCount:" + m_gameCount);
        sb.Append(" continue_1:" + m_continue_1);
        sb.Append(" continue_2:" + m_continue_2);
        sb.Append(" retry:" + m_retryCount);
        sb.Append(" selectShip:" + m_selectedShip);
        sb.Append(" bestScore:" + m_bestScore);
        sb.Append(" totalScore:" + m_stdTotalScore);
        sb.Append(" totalPoints:" + m_totalPoints);
        sb.Append(" upgradePoint:" + m_upgradePoint);
        sb.Append(" tutorialShow:" + m_tutorialShow);
        sb.Append(" totalPlaySeconds:" + m_totalPlaySeconds);
        return sb.ToString();
    }
    #endregion


    #region [C] PlayerData Save/Load
    string GetPrefsKey()
    {
        string ret = "dodge_pd";    // player_data
        return ret;
    }

    public void SaveData()
    {
        m_bb.Clear();

        // Writes the constant app version, not m_loadDataVersion, so every save carries the
        // current version.
        m_bb.Write(m_appDataVersion);
        m_bb.Write(m_gameStartCount);
        m_bb.Write(m_gameCount);
        m_bb.Write(m_continue_1);
        m_bb.Write(m_continue_2);
        m_bb.Write(m_retryCount);
        m_bb.Write(m_selectedShip);
        m_bb.Write(m_bestScore);
        m_bb.Write(m_stdTotalScore);
        m_bb.Write(m_totalPoints);
        m_bb.Write(m_upgradePoint);
        m_bb.Write(m_tutorialShow);
        m_bb.Write(m_totalPlaySeconds);
        
        // The count goes before the ship records so LoadData knows how many records follow.
        int len = m_listShipData.Count;
        m_bb.Write(len);
        for (int i = 0; i < len; ++i)
        {
            PlayerShipData shipdata = m_listShipData[i];
            shipdata.WriteData(m_bb);
        }

        var datastr = m_bb.GetBase64String();
        var prefsKey = GetPrefsKey();
        SmartPlayerPrefs.SetString(prefsKey, datastr);
        PlayerPrefs.Save();
    }

    public void LoadData()
    {
        // [NOTE] 이 데이터는 저장 빈도가 낮기 때문에 예외처리하지 않음.
        #region [1] User Id Check
        string userkey = "dodge_id";
        if (SmartPlayerPrefs.HasKey(userkey))
        {
            m_userId = SmartPlayerPrefs.GetString(userkey, m_userId);
        }
        else
        {
            // save
            SmartPlayerPrefs.SetString(userkey, m_userId);
        }
        #endregion

        #region [2] PlayerData Load
        var prefsKey = GetPrefsKey();
        // With no saved profile, the constructor defaults stay in place.
        if (!SmartPlayerPrefs.HasKey(prefsKey))
            return;
        
        // Resetting first gives every ship its refShipInfo, which ReadData needs for its range
        // checks, and leaves ships missing from the save at their defaults.
        ResetPlayerData();
        string datastr = SmartPlayerPrefs.GetString(prefsKey);
        m_bb.SetBase64StringToBuffer(datastr);

        // Each read must match the type and position of the write in SaveData, since the field
        // types decide how the bytes are consumed.
        m_bb.Read(out m_loadDataVersion);
        m_bb.Read(out m_gameStartCount);
        m_bb.Read(out m_gameCount);
        m_bb.Read(out m_continue_1);
        m_bb.Read(out m_continue_2);
        m_bb.Read(out m_retryCount);
        m_bb.Read(out m_selectedShip);
        m_bb.Read(out m_bestScore);
        m_bb.Read(out m_stdTotalScore);
        m_bb.Read(out m_totalPoints);
        m_bb.Read(out m_upgradePoint);
        m_bb.Read(out m_tutorialShow);
        m_bb.Read(out m_totalPlaySeconds);

        int len = 0;
        m_bb.Read(out len);
        // Reads no more records than there are ships now. Example: 4 saved and 3 ships reads 3
        // records; 2 saved leaves the third ship at its defaults.
        if (len > m_listShipData.Count)
            len = m_listShipData.Count;
        for (int i = 0; i < len; ++i)
        {
            PlayerShipData shipdata = m_listShipData[i];
            shipdata.ReadData(m_bb);
        }
        #endregion
    }
    #endregion
}
