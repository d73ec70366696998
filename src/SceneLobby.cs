/*
 * Lobby screen controller. On Awake it starts GlobalData, subscribes to the Google Play connect
 * and disconnect events, resets the back-key manager and sets the challenge toggle from the stored
 * game mode. The challenge toggle switches GlobalData between Hard and Normal, and it is only
 * shown while CheckChallenge passes. A coroutine polls every half second to initialize ads if
 * needed and to refresh the double-points button. That button plays a rewarded ad and, on success,
 * turns double points on in GlobalData.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SceneLobby : MonoBehaviour
{
    public GameObject m_panelTest;
    public Toggle m_tglChallenge;
    public Text m_txtChallenge;
    public Button m_btnDoublePoints;
    public Text m_txtDoublePointsTime;

    private static SceneLobby _inst = null;
    public static SceneLobby inst()
    {
        return _inst;
    }

    /// <summary>
    /// The handlers subscribed in Awake are removed here, so the static events stop calling into a
    /// destroyed lobby.
    /// </summary>
    void OnDestroy()
    {
        GooglePlaySystem.cbActionPlayerDisconnected -= cbActionPlayerDisconnected;
        GooglePlaySystem.cbActionPlayerConnected -= cbActionPlayerConnected;
        _inst = null;
    }

	// Use this for initialization
    void Awake()
    {
        _inst = this;
        csSingleton<GlobalData>.inst().Startup();

        GooglePlaySystem.cbActionPlayerDisconnected += cbActionPlayerDisconnected;
        GooglePlaySystem.cbActionPlayerConnected += cbActionPlayerConnected;

        BackKeyScript.GetManager().Reset();

        m_panelTest.gameObject.SetActive(false);
        m_tglChallenge.isOn = csSingleton<GlobalData>.inst().GameMode == eGameMode.Hard;
    }

    void Start()
    {
        BackKeyScript.GetManager().SetBack(gameObject, true);
        StartCoroutine(crCheckDoublePoints());
        System.GC.Collect();
    }


    void OnEscFunc()
    {
        csSingleton<GlobalData>.inst().ApplicationQuit();
    }

    /// <summary>
    /// The mode changes first so that the double-points label right after it shows the text for the
    /// new mode.
    /// </summary>
    public void OnTglChallenge()
    {
        if (m_tglChallenge.isOn)
        {
            csSingleton<GlobalData>.inst().GameMode = eGameMode.Hard;
        }
        else
        {
            csSingleton<GlobalData>.inst().GameMode = eGameMode.Normal;
        }

        CheckChallenge();
        CheckDoublePoints();
    }

    /// <summary>
    /// Nothing happens while double points are already active or no rewarded ad is ready. The
    /// result handler is subscribed before the ad is shown and removes itself on its first call.
    /// </summary>
    public void OnBtnDoublePoints()
    {
        if (csSingleton<GlobalData>.inst().m_isDoublePoint)
            return;

        if (!csSingleton<UnityAds>.inst().IsReadyRewardedAd())
            return;

        UnityAds.cbActionShowResult += cbActionShowResult;
        csSingleton<UnityAds>.inst().ShowRewardedAd();
    }

    /// <summary>
    /// The toggle is visible only when the player is connected, the best score has reached the
    /// challenge threshold and the selected ship is usable. A score below the threshold also
    /// switches the toggle off.
    /// </summary>
    public void CheckChallenge()
    {

        bool bCheck = true;
        if (!GooglePlayConnection.CheckState())
        {
            bCheck = false;
        }
        if (PlayerData.inst().m_bestScore < GameDefine.CHALLENGE_OPEN_SCORE)
        {
            m_tglChallenge.isOn = false;
            bCheck = false;
        }

        PlayerShipData shipData = PlayerData.inst().GetSelectedShipData();
        if (!shipData.m_isUsable)
        {
            bCheck = false;
        }

        m_tglChallenge.gameObject.SetActive(bCheck);
    }

    public void cbActionPlayerConnected()
    {
        CheckChallenge();
    }

    public void cbActionPlayerDisconnected()
    {
        CheckChallenge();
    }

    void cbActionShowResult(bool _isSuccess)
    {
        UnityAds.cbActionShowResult -= cbActionShowResult;

        if(_isSuccess)
        {
            csSingleton<GlobalData>.inst().SetDoublePoints(true);
            SetDoublePointsTime();
        }
    }

    void SetDoublePointsTime()
    {
        m_btnDoublePoints.interactable = false;

        var time = csSingleton<GlobalData>.inst().GetRemainDoubleTime();
        m_txtDoublePointsTime.text = time;
    }

    /// <summary>
    /// When double points are not active, the button is enabled only while a rewarded ad is ready.
    /// Its label reads Firing Speed Up in challenge mode and Double Points otherwise.
    /// </summary>
    public void ReleaseDoublePointsTime()
    {
        m_btnDoublePoints.interactable = csSingleton<UnityAds>.inst().IsReadyRewardedAd();

        if (m_tglChallenge.isOn)
        {
            m_txtDoublePointsTime.text = "Firing Speed Up";
        }
        else
        {
            m_txtDoublePointsTime.text = "Double Points";
        }
    }

    void CheckDoublePoints()
    {
        if (csSingleton<GlobalData>.inst().m_isDoublePoint)
        {
            SetDoublePointsTime();

        }
        else
        {
            ReleaseDoublePointsTime();
        }
    }

    /// <summary>
    /// Runs for the lobby's lifetime, checking once immediately and then every 0.5 seconds. It
    /// retries ad initialization until the ads report being initialized.
    /// </summary>
    IEnumerator crCheckDoublePoints()
    {
        CheckDoublePoints();

        var wfs = new WaitForSeconds(0.5f);
        while(true)
        {
            yield return wfs;

            if (!csSingleton<UnityAds>.inst().IsInitialized)
                csSingleton<UnityAds>.inst().Initialize();

            CheckDoublePoints();
        }
    }
}
