/*
 * Lobby ship selector. On Start it builds one lobby ship per ship listed by the info manager,
 * slides the selected one in, and holds back the start button for two seconds. The prev and next
 * buttons tween the current ship out, and when that tween completes the newly selected ship tweens
 * in; m_changing blocks further presses until the in-tween ends. UpdateData redraws the score,
 * points, lock state, buy and upgrade buttons and stat gauges from PlayerData's selected ship.
 * Every purchase or upgrade deducts upgrade points, saves PlayerData and calls it again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ShipSelect : MonoBehaviour
{
    #region public
    /// <summary>
    /// Template wrapper, cloned once per loaded ship and then hidden itself.
    /// </summary>
    public csLobbyShip m_prefabShipParent;
    public List<csMoveUI> m_lstMoveUI;
    /// <summary>
    /// Filled in load order. A ship whose resource fails to load is skipped, so list positions
    /// match ship indices only when every load succeeds.
    /// </summary>
    public List<csLobbyShip> m_listShip = new List<csLobbyShip>();

    public Text m_txtBestScore;
    public Button m_btnStart;
    public Button m_btnPrevShip;
    public Button m_btnNextShip;
    public Button m_btnBuy;
    public Text m_txtBuyBtn;
    public Text m_txtUpgradePoint;

    public Text         m_txtSpeedName;
    public Image        m_imgSpeedMax;
    public Image        m_imgSpeedMin;
    public Text         m_txtSpeedValue;

    public Text         m_txtHorzAccelName;
    public Image        m_imgHorzAccelMax;
    public Image        m_imgHorzAccelUpgrade;
    public Image        m_imgHorzAccelMin;
    public Text         m_txtHorzAccelValue;

    public Text         m_txtHorzSpeedName;
    public Image        m_imgHorzSpeedMax;
    public Image        m_imgHorzSpeedUpgrade;
    public Image        m_imgHorzSpeedMin;
    public Text         m_txtHorzSpeedValue;

    public Text         m_txtHpName;
    public Image        m_imgHpMax;
    public Image        m_imgHpUpgrade;
    public Image        m_imgHpMin;
    public Text         m_txtHpValue;

    public Button       m_btnUpgradeAccel;
    public Text         m_txtUpgradeAccelBtn;
    public Button       m_btnUpgradeSpeed;
    public Text         m_txtUpgradeSpeedBtn;
    public Button       m_btnUpgradeHp;
    public Text         m_txtUpgradeHpBtn;
    #endregion

    #region private
    private Transform   m_tr;
    /// <summary>
    /// Set true by SelectShip and cleared only when the in-tween completes; next and prev presses
    /// are ignored in between.
    /// </summary>
    private bool        m_changing = false;

    /// <summary>
    /// Holds +1 or -1 from the last step, and its sign picks the side ships leave toward and enter
    /// from. With the initial 1, the first ship enters from x = -30.
    /// </summary>
    private int         m_changeDir = 1;

    private Color       m_colorUsable = new Color(1.0f, 1.0f, 1.0f);
    private Color       m_colorUnusable = new Color(0.2f, 0.2f, 0.2f);
    #endregion


    private static ShipSelect _inst = null;
    public static ShipSelect inst()
    {
        return _inst;
    }

    void OnDestroy()
    {
        _inst = null;
    }

    void Awake()
    {
        _inst = this;

        m_tr = GetComponent<Transform>();
    }

    /// <summary>
    /// For each ship index, this loads the model resource, clones it under a fresh copy of the
    /// wrapper prefab named ship_i, initializes the wrapper with the ship name and hides it until
    /// it is selected.
    /// </summary>
    void LoadShipResources()
    {
        var shipCount = ShipInfoMgr.inst().ShipCount;
        for (int i = 0; i < shipCount; ++i)
        {
            var path = ShipInfoMgr.inst().GetShipPath(i);

            var shipgo = HelpUtil.LoadResourceGameObject(path, true);
            var shipClone = HelpUtil.CloneGameObject(shipgo, null);
            // The loaded asset and its clone must both exist; otherwise the model file name is
            // logged and the index is skipped without adding a list entry.
            if (shipgo != null && shipClone != null)
            {
                var newparent = HelpUtil.CloneGameObject(m_prefabShipParent.gameObject, gameObject);

                var pname = string.Format("ship_{0}", i);
                newparent.name = pname;
                var script = newparent.GetComponent<csLobbyShip>();

                var t = shipClone.transform;
                // Once parented, the model is snapped to the wrapper's origin with no rotation, so
                // each wrapper's own transform controls the pose.
                t.SetParent(newparent.transform, false);

                t.localPosition = Vector3.zero;
                t.localRotation = Quaternion.identity;

                var shipInfo   = ShipInfoMgr.inst().GetShipInfo(i);
                script.init(shipInfo.m_name);

                m_listShip.Add(script);
                newparent.SetActive(false);
            }
            else
            {
                Logger.Log("not exist ship: " + ShipInfoMgr.inst().GetShipInfo(i).m_modelfile, Logger.Level.ERROR);
            }
        }

        m_prefabShipParent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Loading has to come first, because SelectShip(0) indexes m_listShip through ShipIn.
    /// </summary>
    void Start()
    {
        LoadShipResources();

        // An increment of 0 shows the saved selection without changing it.
        SelectShip(0);

        StartCoroutine(crWaitStartButton());
    }

    IEnumerator crWaitStartButton()
    {
        var wfs = new WaitForSeconds(2.0f);

        m_btnStart.gameObject.SetActive(false);

        yield return wfs;

        m_btnStart.gameObject.SetActive(true);
    }

    /// <summary>
    /// The in and out tweens share this handler; the ship's transform arrives as the tween's
    /// parameter, and only the x coordinate is changed.
    /// </summary>
    void OnTweenInOut_Value(float _value, object _obj)
    {
        Transform t = _obj as Transform;

        Vector3 npos = t.localPosition;
        npos.x = _value;
        t.localPosition = npos;
    }

    void OnTweenIn_Complete(object _obj)
    {
        m_changing = false;
    }

    /// <summary>
    /// This chaining means the new ship starts entering only after the old one has gone off and
    /// been hidden.
    /// </summary>
    void OnTweenOut_Complete(object _obj)
    {
        Transform t = _obj as Transform;
        t.gameObject.SetActive(false);

        ShipIn();
    }

    private csLobbyShip GetCurrLobbyShip()
    {
        int idx = PlayerData.inst().m_selectedShip;
        var ship = m_listShip[idx];
        return ship;
    }

    /// <summary>
    /// The ship starts offset on the side opposite to where the old one left and eases to x = 0
    /// over 0.3 seconds.
    /// </summary>
    void ShipIn()
    {
        var ship = GetCurrLobbyShip();

        ship.gameObject.SetActive(true);


        // Example: pressing next gives dir 1, so the old ship leaves toward +30 and the new one
        // enters from -30; pressing prev mirrors both.
        float startvalue = -30f * m_changeDir;
        float endvalue = 0f;

        var npos = ship.transform.localPosition;
        npos.x = startvalue;
        ship.transform.localPosition = npos;

        var descr = LeanTween.value(gameObject, startvalue, endvalue, 0.3f);
        descr.setEase(LeanTweenType.easeOutQuad);
        descr.setOnUpdate(OnTweenInOut_Value, ship.m_tr);
        descr.setOnComplete(OnTweenIn_Complete, ship.m_tr);

    }

    /// <summary>
    /// The ship leaves from x = 0 to 30 times the direction in 0.15 seconds, half the entry time,
    /// easing in. The start value is 0 whatever the ship's current x is.
    /// </summary>
    void ShipOut(int _shipindex)
    {
        var ship = m_listShip[_shipindex];

        float startvalue = 0.0f;
        float endvalue = 30f * m_changeDir;

        var descr = LeanTween.value(gameObject, startvalue, endvalue, 0.15f);
        descr.setEase(LeanTweenType.easeInQuad);
        descr.setOnUpdate(OnTweenInOut_Value, ship.m_tr);
        descr.setOnComplete(OnTweenOut_Complete, ship.m_tr);
    }

    /// <summary>
    /// The max bar is required, while the upgrade and min bars are optional and skipped when null;
    /// the speed gauge passes null for its upgrade bar. Only widths change, and heights are kept.
    /// </summary>
    void SetGaugeSize(Image _upgrade, float _widthUpgrade, Image _min, float _widthMin, Image _max, float _widthMax)
    {
        var size = _max.rectTransform.sizeDelta;
        size.x = _widthMax;
        _max.rectTransform.sizeDelta = size;

        if (_upgrade)
        {
            size = _upgrade.rectTransform.sizeDelta;
            size.x = _widthUpgrade;
            _upgrade.rectTransform.sizeDelta = size;
        }

        if (_min)
        {
            size = _min.rectTransform.sizeDelta;
            size.x = _widthMin;
            _min.rectTransform.sizeDelta = size;
        }
    }
    
    /// <summary>
    /// Reads everything from PlayerData's selected ship, so it must run after every change to the
    /// selection, points, ownership or upgrade levels.
    /// </summary>
    public void UpdateData()
    {
        m_txtBestScore.text = PlayerData.inst().m_bestScore.ToString();
        m_txtUpgradePoint.text = string.Format("{0}", PlayerData.inst().m_upgradePoint);

        var shipData = PlayerData.inst().GetSelectedShipData();
        var shipScript = m_listShip[shipData.m_index];
        if (shipData.m_isUsable)
        {
            shipScript.ShipScript.SetColor(m_colorUsable);
            shipScript.SetLock(false);
        }
        else
        {
            shipScript.ShipScript.SetColor(m_colorUnusable);
            shipScript.SetLock(true);
        }
        m_btnStart.interactable = shipData.m_isUsable;

        // A locked ship shows only the buy button, enabled when affordable and labelled with the
        // price; an owned ship shows the three upgrade buttons instead.
        if (!shipData.m_isUsable)
        {
            m_btnBuy.gameObject.SetActive(true);
            if (CanBuyCurrentShip())
            {
                m_btnBuy.interactable = true;
            }
            else
            {
                m_btnBuy.interactable = false;
            }
            m_txtBuyBtn.text = string.Format("Buy\n<color=#ffff00>{0}</color>", shipData.refShipInfo.m_price);

            m_btnUpgradeAccel.gameObject.SetActive(false);
            m_btnUpgradeSpeed.gameObject.SetActive(false);
            m_btnUpgradeHp.gameObject.SetActive(false);
        }
        else
        {
            m_btnBuy.gameObject.SetActive(false);
            m_btnUpgradeAccel.gameObject.SetActive(true);
            m_btnUpgradeSpeed.gameObject.SetActive(true);
            m_btnUpgradeHp.gameObject.SetActive(true);
        }

        float horzAccelMin = shipData.refShipInfo.m_minHorzAccel;
        float horzSpeedMin = shipData.refShipInfo.m_minHorzSpeed;
        int hpMin = shipData.refShipInfo.m_minHp;

        float horzAccelMax = shipData.refShipInfo.m_maxHorzAccel;
        float horzSpeedMax = shipData.refShipInfo.m_maxHorzSpeed;
        float hpMax = shipData.refShipInfo.m_maxHp;

        // Upgrade levels convert to stat bonuses, and each current stat is the ship's minimum plus
        // that bonus.
        float horzAccelValue = ShipInfoMgr.GetHorzAccelPointValue(shipData.m_horzAccelPoint);
        float horzSpeedValue = ShipInfoMgr.GetHorzSpeedPointValue(shipData.m_horzSpeedPoint);
        int hpValue = ShipInfoMgr.GetHpPointValue(shipData.m_hpPoint);

        float minSpeedValue = shipData.refShipInfo.m_fSpeed;

        float horzAccelCurr = horzAccelMin + horzAccelValue;
        float horzSpeedCurr = horzSpeedMin + horzSpeedValue;
        int hpCurr = hpMin + hpValue;


        // Every gauge spans 248 units at the largest value among all ships. Example: with a global
        // max HP of 200, one HP is 1.24 units, so a ship with min 50, current 80 and max 150 draws
        // bars of 62, 99.2 and 186.
        float gaugeWidth = 248.0f;

        float maxSpeed = ShipInfoMgr.inst().maxSpeed;
        float maxHorzAccel = ShipInfoMgr.inst().maxHorzAccel;
        float maxHorzSpeed = ShipInfoMgr.inst().maxHorzSpeed;
        float maxHp = ShipInfoMgr.inst().maxHp;

        float speedPerUnit = gaugeWidth / maxSpeed;
        float horzAccelPerUnit = gaugeWidth / maxHorzAccel;
        float horzSpeedPerUnit = gaugeWidth / maxHorzSpeed;
        float hpPerUnit = gaugeWidth / maxHp;
        // Speed cannot be upgraded, so its max bar is full width, its min bar shows the ship's
        // base speed and its value text is left empty.
        SetGaugeSize(null, 0,
                            m_imgSpeedMin, speedPerUnit * minSpeedValue,
                            m_imgSpeedMax, gaugeWidth);

        SetGaugeSize(m_imgHorzAccelUpgrade, horzAccelCurr * horzAccelPerUnit, 
                            m_imgHorzAccelMin, horzAccelMin * horzAccelPerUnit,
                            m_imgHorzAccelMax, horzAccelMax * horzAccelPerUnit);

        SetGaugeSize(m_imgHorzSpeedUpgrade,horzSpeedCurr * horzSpeedPerUnit, 
                            m_imgHorzSpeedMin, horzSpeedMin * horzSpeedPerUnit,
                            m_imgHorzSpeedMax, horzSpeedMax * horzSpeedPerUnit);

        SetGaugeSize(m_imgHpUpgrade, hpCurr * hpPerUnit, 
                            m_imgHpMin, hpMin * hpPerUnit,
                            m_imgHpMax, hpMax * hpPerUnit);

        m_txtSpeedValue.text = string.Empty;
        // These labels show upgrade levels (for example +3), not stat values.
        m_txtHorzAccelValue.text = string.Format("+{0}", shipData.m_horzAccelPoint);
        m_txtHorzSpeedValue.text = string.Format("+{0}", shipData.m_horzSpeedPoint);
        m_txtHpValue.text = string.Format("+{0}", shipData.m_hpPoint);


        // For each stat, the button reads MAX and is disabled once the current value reaches the
        // ship's maximum. Otherwise it shows the flat price and is enabled when the points cover
        // it.
        long currentPoint = PlayerData.inst().m_upgradePoint;
        int upPointHorzAccel = 0;
        int upPointHorzSpeed = 0;
        int upPointHp = 0;
        if (horzAccelCurr >= shipData.refShipInfo.m_maxHorzAccel)
        {
            m_txtUpgradeAccelBtn.text = "MAX";
            m_btnUpgradeAccel.interactable = false;
        }
        else
        {
            upPointHorzAccel = ShipInfoMgr.AccelUpgradePrice;
            m_txtUpgradeAccelBtn.text = string.Format("<color=#ffff00>{0}</color>", upPointHorzAccel);

            if (upPointHorzAccel > currentPoint)
                m_btnUpgradeAccel.interactable = false;
            else
                m_btnUpgradeAccel.interactable = true;
        }

        if (horzSpeedCurr >= shipData.refShipInfo.m_maxHorzSpeed)
        {
            m_txtUpgradeSpeedBtn.text = "MAX";
            m_btnUpgradeSpeed.interactable = false;
        }
        else
        {

            upPointHorzSpeed = ShipInfoMgr.SpeedUpgradePrice;
            m_txtUpgradeSpeedBtn.text = string.Format("<color=#ffff00>{0}</color>", upPointHorzSpeed);
            if (upPointHorzSpeed > currentPoint)
                m_btnUpgradeSpeed.interactable = false;
            else
                m_btnUpgradeSpeed.interactable = true;

        }

        if (hpCurr >= shipData.refShipInfo.m_maxHp)
        {
            m_txtUpgradeHpBtn.text = "MAX";
            m_btnUpgradeHp.interactable = false;
        }
        else
        {

            upPointHp = ShipInfoMgr.HpUpgradePrice;
            m_txtUpgradeHpBtn.text = string.Format("<color=#ffff00>{0}</color>", upPointHp);
            if (upPointHp > currentPoint)
                m_btnUpgradeHp.interactable = false;
            else
                m_btnUpgradeHp.interactable = true;

        }
    }

    /// <summary>
    /// Moves the selection by the increment with wraparound, stores it in PlayerData, and starts
    /// the out-tween of the previous ship, whose completion brings the new one in. The challenge
    /// toggle and UI refresh right away, before the animation ends.
    /// </summary>
    void SelectShip(int _inc)
    {
        m_changing = true;

        if (_inc == 0)
        {
            ShipIn();
        }
        else
        {
            m_changeDir = _inc;

            // Example with 4 ships: index 3 plus 1 gives 4, which wraps to 0; index 0 minus 1
            // gives -1, which wraps to 3.
            int ci = PlayerData.inst().m_selectedShip + _inc;
            if (ci >= m_listShip.Count)
            {
                ci = 0;
            }
            if (ci < 0)
            {
                ci = m_listShip.Count - 1;
            }

            // The new index must be stored before ShipOut, since ShipIn later reads the ship to
            // show from PlayerData.
            int preIndex = PlayerData.inst().m_selectedShip;

            PlayerData.inst().m_selectedShip = ci;

            ShipOut(preIndex);
        }

        SceneLobby.inst().CheckChallenge();

        UpdateData();
    }

    public void OnBtnNextShip()
    {
        if (m_changing) return;

        SelectShip(1);
    }
    public void OnBtnPreShip()
    {
        if (m_changing) return;

        SelectShip(-1);
    }
    public void OnBtnRanking()
    {
        csSingleton<GooglePlaySystem>.inst().ShowLeaderBoardsUI();
    }

    /// <summary>
    /// Launch sequence: all moving UI slides out, and the ship rolls out over 0.7 seconds with its
    /// nozzle on. After 0.6 seconds the nozzle is resized, and 0.4 seconds later the game scene
    /// loads.
    /// </summary>
    IEnumerator crStart()
    {

        for (int i = 0; i < m_lstMoveUI.Count; i++ )
        {
            var mu = m_lstMoveUI[i];
            mu.OutScreen();
        }

        var lobbyship = GetCurrLobbyShip();
        lobbyship.ShipRollout(0.7f);
        lobbyship.ShipScript.NozzleOnOff(true);

        yield return new WaitForSeconds(0.6f);
        lobbyship.ShipScript.NozzleSize(0.7f);

        yield return new WaitForSeconds(0.4f);

        SceneMgr.inst().LoadScene(eScene.SceneGame);
    }
    /// <summary>
    /// Locked ships cannot start. Disabling the start and ship-change buttons and hiding the
    /// reticle keeps the selection fixed during launch.
    /// </summary>
    public void OnBtnStart()
    {
        var shipData = PlayerData.inst().GetSelectedShipData();
        if (!shipData.m_isUsable)
            return;

        m_btnStart.interactable = false;
        m_btnPrevShip.interactable = false;
        m_btnNextShip.interactable = false;
        CardboardReticle.inst().gameObject.SetActive(false);

        StartCoroutine(crStart());
    }

    /// <summary>
    /// Returns false for an owned ship or one whose price exceeds the upgrade points; a price equal
    /// to the points is allowed.
    /// </summary>
    private bool CanBuyCurrentShip()
    {
        var shipData = PlayerData.inst().GetSelectedShipData();
        if (shipData.m_isUsable)
            return false;

        int price = shipData.refShipInfo.m_price;
        if (price > PlayerData.inst().m_upgradePoint)
            return false;

        return true;
    }

    /// <summary>
    /// Ships must be bought in index order. Example: trying to buy ship 2 while ship 1 is locked
    /// shows a popup naming ship 1 and spends nothing.
    /// </summary>
    public void OnBtnBuyShip()
    {
        if (!CanBuyCurrentShip())
            return;

        var shipData = PlayerData.inst().GetSelectedShipData(); 
        int price = shipData.refShipInfo.m_price;

        if (shipData.m_index > 0)
        {
            var prevShip = PlayerData.inst().GetShipData(shipData.m_index - 1);
            if (!prevShip.m_isUsable)
            {
                string msg = string.Format("First you have to purchase the '{0}'", prevShip.refShipInfo.m_name);
                PopupCommon.inst().ShowPageVerify(msg, false);
                return;
            }
        }

        SoundObj.inst().PlaySound(eSounds.Lobby_BuyShip);

        // Points are deducted, the ship is marked usable and its price recorded, and the data is
        // saved before the UI redraws.
        PlayerData.inst().m_upgradePoint -= price;
        shipData.m_isUsable = true;
        shipData.m_shipPrice = shipData.refShipInfo.m_price;
        PlayerData.inst().SaveData();

        UpdateData();

        // The challenge toggle depends on the selected ship being usable, so it is checked again
        // after the purchase.
        SceneLobby.inst().CheckChallenge();
    }

    /// <summary>
    /// Returns without spending when the base plus the current bonus already exceeds the ship's
    /// maximum, or when points fall short of the flat price. Otherwise it spends the price, raises
    /// the level by one, saves and redraws.
    /// </summary>
    public void OnBtnUpgradeHorzAccel()
    {
        var shipData = PlayerData.inst().GetSelectedShipData();
        float horzAccelPoint = ShipInfoMgr.GetHorzAccelPointValue(shipData.m_horzAccelPoint);

        if (horzAccelPoint + shipData.refShipInfo.m_minHorzAccel > shipData.refShipInfo.m_maxHorzAccel)
            return;

        int upPoint = ShipInfoMgr.AccelUpgradePrice;
        if (upPoint > PlayerData.inst().m_upgradePoint)
            return;

        PlayerData.inst().m_upgradePoint -= upPoint;
        shipData.m_horzAccelPoint++;
        PlayerData.inst().SaveData();

        UpdateData();

    }

    /// <summary>
    /// Same flow as the acceleration upgrade, applied to horizontal speed with its own price and
    /// level.
    /// </summary>
    public void OnBtnUpgradeHorzSpeed()
    {
        var shipData = PlayerData.inst().GetSelectedShipData(); 
        float horzSpeedPoint = ShipInfoMgr.GetHorzSpeedPointValue(shipData.m_horzSpeedPoint);

        if (horzSpeedPoint + shipData.refShipInfo.m_minHorzSpeed > shipData.refShipInfo.m_maxHorzSpeed)
            return;

        int upPoint = ShipInfoMgr.SpeedUpgradePrice;
        if (upPoint > PlayerData.inst().m_upgradePoint)
            return;

        PlayerData.inst().m_upgradePoint -= upPoint;
        shipData.m_horzSpeedPoint++;
        PlayerData.inst().SaveData();

        UpdateData();

    }

    /// <summary>
    /// Same flow as the acceleration upgrade, applied to HP with integer values, its own price and
    /// level.
    /// </summary>
    public void OnBtnUpgradeHp()
    {
        var shipData = PlayerData.inst().GetSelectedShipData();
        var hpPoint = ShipInfoMgr.GetHpPointValue(shipData.m_hpPoint);

        if (hpPoint + shipData.refShipInfo.m_minHp > shipData.refShipInfo.m_maxHp)
            return;

        int upPoint = ShipInfoMgr.HpUpgradePrice;
        if (upPoint > PlayerData.inst().m_upgradePoint)
            return;

        PlayerData.inst().m_upgradePoint -= upPoint;
        shipData.m_hpPoint++;
        PlayerData.inst().SaveData();

        UpdateData();

    }
}
