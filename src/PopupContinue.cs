/*
 * Shows the continue prompt after the player's HP reaches zero. ShowPage puts the scene into
 * AskContinue and asks whether a package is installed. The answer reaches CheckAds, which shows
 * the page, picks an ad type (a one-time rating request can override it) and sets the message and
 * buttons. Every way out goes through Close, which unsubscribes the ad callbacks and passes the
 * decision to Player.OnContinue.
 */
using UnityEngine;

public class PopupContinue : MonoBehaviour
{
    public enum eAdType
    {
        IntersitialAd,
        UnityAd,
        HouseAd,
        RatingUs,
    }

    public eAdType m_adtype = eAdType.IntersitialAd;

    // buttons
    public UnityEngine.UI.Text m_txtMessage;
    public GameObject m_buttons;
    public UnityEngine.UI.Button m_btnYes;
    public UnityEngine.UI.Button m_btnYesRatingUs;

    /// <summary>
    /// Counts prompts shown; Awake resets it. Player.OnContinue reads it, and a third request is
    /// declined automatically.
    /// </summary>
    public int m_continueCount = 0;
    /// <summary>
    /// Once this preference is set to 1, the rating request is never offered again.
    /// </summary>
    string m_ratingUsKey = "dodge_ruk";
    RectTransform m_rt;

    [SerializeField] Vector2 m_showPos = new Vector2(0f, 0f);

    /// <summary>
    /// Uses unscaled time so the delay runs even when the time scale is changed.
    /// </summary>
    float m_buttonEnableTime = 0f;

    private static PopupContinue _inst = null;
    public static PopupContinue inst()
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

        m_rt = GetComponent<RectTransform>();
        m_rt.anchoredPosition = m_showPos;
        gameObject.SetActive(false);
        m_continueCount = 0;
    }

    /// <summary>
    /// The back key declines only while the buttons are visible.
    /// </summary>
    void OnEscFunc()
    {
        if (m_buttons.activeSelf)
        {
            OnBtnNo();
        }
    }

    /// <summary>
    /// Subscribing here makes ad-closed and video-result events end the prompt; InactivePage
    /// removes the same handlers so late events after closing are ignored.
    /// </summary>
    private void ActivePage()
    {
        UnityAds.cbActionShowResult += OnVideoEnd;
        GoogleAdMob.cbActionInterstitialClosed += cbActionInterstitialClosed;
        BackKeyScript.GetManager().SetBack(gameObject, false);
        gameObject.SetActive(true);
    }

    private void InactivePage()
    {
        UnityAds.cbActionShowResult -= OnVideoEnd;
        GoogleAdMob.cbActionInterstitialClosed -= cbActionInterstitialClosed;
        gameObject.SetActive(false);
        BackKeyScript.GetManager().Restore(gameObject);
    }

    public void ShowPage()
    {
        // The scene waits in AskContinue while the house ad's game is looked up; the result shows
        // the page.
        SceneGame.inst().SetState(eSceneState.AskContinue);
        AndroidNativeUtility.OnPackageCheckResult += OnPackageCheckResult;
        AndroidNativeUtility.Instance.CheckIsPackageInstalled(PopupHouseAd.m_storePackage);
    }

    private void OnPackageCheckResult(AN_PackageCheckResult res)
    {
        // Unsubscribes first so each ShowPage gets exactly one result.
        AndroidNativeUtility.OnPackageCheckResult -= OnPackageCheckResult;
        CheckAds(res.IsFailed);
    }

    /// <summary>
    /// Never for the KR locale. Otherwise Random.Range gives an integer from 0 to 999, and 101 of
    /// those values (0 to 100) pass, about a 10% chance.
    /// </summary>
    private bool CheckHouseAd()
    {
        AN_Locale ANLocale = LangManager.Manager.ANLocale;
        if (ANLocale != null && ANLocale.CountryCode == eCountryCode.KR.ToString())
            return false;

        int token = Random.Range(0, 1000);

        if (token <= 100)
            return true;
        return false;
    }

    private void CheckAds(bool _isGameNotExist)
    {
        ActivePage();

        // ActivePage has already run, so the Close inside OnBtnNo has subscriptions and a back-key
        // entry to undo.
        if (m_continueCount >= 2)
        {
            OnBtnNo();
            return;
        }

        // A house ad is considered only when the package check reported failure.
        bool houseAdEnable = _isGameNotExist && CheckHouseAd();
        m_continueCount++;

        if (m_continueCount == 1)
        {
            if (houseAdEnable)
            {
                m_adtype = eAdType.HouseAd;
            }
            else if (IsReadyInterstitialAd())
            {
                m_adtype = eAdType.IntersitialAd;
            }
            else
            {
                m_adtype = eAdType.UnityAd;
            }
        }
        else
        {
            m_adtype = eAdType.UnityAd;
        }

        // When total play time reaches 600 seconds (for example 550 saved plus 60 this run), the
        // rating prompt replaces the chosen ad once, and its buttons stay hidden for one second.
        int ratingState = SmartPlayerPrefs.GetInt(m_ratingUsKey, 0);
        if (ratingState == 0)
        {
            int playSecond = Player.inst().PlayTimeSeconds;
            int totalPlaySecond = PlayerData.inst().m_totalPlaySeconds + playSecond;
            if (totalPlaySecond >= 600)
            {
                m_adtype = eAdType.RatingUs;
                SmartPlayerPrefs.SetInt(m_ratingUsKey, 1);
            }
        }

        m_txtMessage.text = "Continue Game?";
        m_btnYes.gameObject.SetActive(true);
        m_btnYesRatingUs.gameObject.SetActive(false);

        switch (m_adtype)
        {
            case eAdType.HouseAd:
                break;

            case eAdType.IntersitialAd:
                break;

            case eAdType.UnityAd:
                break;

            case eAdType.RatingUs:
                m_txtMessage.text += "\n<color=#00ff80>If you like this game, rate us on Google Play!</color>";
                m_btnYes.gameObject.SetActive(false);
                m_btnYesRatingUs.gameObject.SetActive(true);
                m_buttons.SetActive(false);
                m_buttonEnableTime = Time.unscaledTime + 1f;
                break;

            default:
                Logger.Log("continue invalid ad-type" + m_adtype, 0);
                OnBtnNo();
                return;
        }
    }

    /// <summary>
    /// Shows the buttons once m_buttonEnableTime has passed; its default of 0 shows them at once.
    /// </summary>
    void Update()
    {
        if(!m_buttons.activeSelf)
        {
            if (Time.unscaledTime >= m_buttonEnableTime)
            {
                m_buttons.SetActive(true);
            }
        }
    }

    bool isRewardAd = true;
    private bool IsReadyUnityAd()
    {
        if (isRewardAd)
        {
            return csSingleton<UnityAds>.inst().IsReadyRewardedAd();
        }

        return csSingleton<UnityAds>.inst().IsReadyAd();
    }

    private bool IsReadyInterstitialAd()
    {
        return csSingleton<GoogleAdMob>.inst().IsInterstitialAdReady;
    }

    private void ShowVideoAd()
    {
        if(isRewardAd)
        {
            csSingleton<UnityAds>.inst().ShowRewardedAd();
        }
        else
        {
            csSingleton<UnityAds>.inst().ShowAd();
        }
    }

    /// <summary>
    /// Every ad type currently continues the game the same way.
    /// </summary>
    public void OnBtnYes()
    {
        switch (m_adtype)
        {
            case eAdType.HouseAd:
                Close(true);
                break;

            case eAdType.IntersitialAd:
                Close(true);
                break;

            case eAdType.UnityAd:
                Close(true);
                break;

            case eAdType.RatingUs:
                Close(true);
                break;
        }
    }

    public void Close(bool _continue)
    {
        InactivePage();
        Player.inst().OnContinue(_continue);
    }

    public void OnBtnNo()
    {
        Close(false);
    }

    void cbActionInterstitialClosed()
    {
        Close(true);
    }

    /// <summary>
    /// A video that did not finish counts as declining.
    /// </summary>
    void OnVideoEnd(bool _isVideoSuccess)
    {
        Close(_isVideoSuccess);
    }
}
