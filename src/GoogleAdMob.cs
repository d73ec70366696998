/*
 * Wraps the Android AdMob controller singleton so the game can load, show and retry one
 * interstitial ad and one banner. Startup sets up the controller with the two ad unit ids and
 * targeting settings, then subscribes the private interstitial handlers; these track readiness and
 * forward each event to the public static callbacks. The interstitial cycle runs
 * LoadInterstitialAd, then loaded sets the ready flag, ShowInterstitialAd, opened clears the flag,
 * and closed asks for the next ad; a failed load retries after 15 seconds. Banner creation stores
 * its arguments in m_bo so a failed banner can be destroyed and rebuilt with the same settings.
 */
using UnityEngine;
using System.Collections;

public class GoogleAdMob : csSingleton<GoogleAdMob>
{
    private const string BANNER_AD_UNIT_ID = "ca-app-pub-0000000000000000/0000000000";
	private const string INTERSTITIAL_AD_UNIT_ID = "ca-app-pub-0000000000000000/1111111111";
    
    /// <summary>
    /// Set by the loaded handler and cleared only when an ad opens; a failed load or a close leaves
    /// it unchanged.
    /// </summary>
    private bool m_IsInterstitialAdReady = false;
	/// <summary>
	/// At most one banner exists at a time: both CreateBanner overloads return early while this is
	/// non-null, so DestroyBanner must run before a new banner can be made.
	/// </summary>
	private GoogleMobileAdBanner m_Banner = null;
    
    /// <summary>
    /// Static hooks for other code; each starts as an empty delegate so the handlers can invoke
    /// them without a null check when nobody has subscribed.
    /// </summary>
    public static System.Action cbActionInterstitialLoaded = delegate() { };
    public static System.Action cbActionInterstitialFailedLoad = delegate() { };
    public static System.Action cbActionInterstitialOpened = delegate() { };
    public static System.Action cbActionInterstitialClosed = delegate() { };
	public static System.Action cbActionInterstitialClick = delegate() { };
    public bool IsInterstitialAdReady { get { return m_IsInterstitialAdReady; } }
    /// <summary>
    /// False when no banner exists, otherwise the banner's own loaded state.
    /// </summary>
    public bool IsBannerReady
    {
        get
        {
            if (m_Banner == null)
                return false;
            return m_Banner.IsLoaded;
        }
    }

    /// <summary>
    /// Settings of the last CreateBanner call; isPos picks which overload CreateBannerByOptions
    /// replays, and isSetCreate records that a banner was requested, so ShowBanner can recreate it.
    /// </summary>
    public class BannerOption
    {
        public bool isSetCreate;
        public bool isPos;
        public bool showOnLoad;
        public TextAnchor anchor = TextAnchor.LowerCenter;
        public int x;
        public int y;
        public GADBannerSize bannerSize = GADBannerSize.SMART_BANNER;
    }
    
    BannerOption m_bo = new BannerOption();

    /// <summary>
    /// Guarded by m_bStartup so repeated calls configure the controller and add the handlers only
    /// once; DontDestroyOnLoad keeps this object and its subscriptions across scene loads.
    /// </summary>
    public override void Startup()
    {
        if (m_bStartup)
            return;
        m_bStartup = true;
        DontDestroyOnLoad(gameObject);
		SA_Singleton<AndroidAdMobController>.Instance.Init(BANNER_AD_UNIT_ID);
		SA_Singleton<AndroidAdMobController>.Instance.SetInterstisialsUnitID(INTERSTITIAL_AD_UNIT_ID);
		SA_Singleton<AndroidAdMobController>.Instance.SetGender(GoogleGender.Male);
		SA_Singleton<AndroidAdMobController>.Instance.AddKeyword("game");
		SA_Singleton<AndroidAdMobController>.Instance.SetBirthday(1989, AndroidMonth.MARCH, 18);
		SA_Singleton<AndroidAdMobController>.Instance.TagForChildDirectedTreatment(false);

        // Each subscription is paired with a removal in OnDestroy; the left-application event is
        // forwarded as an interstitial click.
        SA_Singleton<AndroidAdMobController>.Instance.OnInterstitialLoaded += onActionInterstitialLoaded;
        SA_Singleton<AndroidAdMobController>.Instance.OnInterstitialFailedLoading += onActionInterstitialFailedLoading;
        SA_Singleton<AndroidAdMobController>.Instance.OnInterstitialOpened += onActionInterstitialOpened;
        SA_Singleton<AndroidAdMobController>.Instance.OnInterstitialClosed += onActionInterstitialClosed;
        SA_Singleton<AndroidAdMobController>.Instance.OnInterstitialLeftApplication += onActionInterstitialClick;
        SA_Singleton<AndroidAdMobController>.Instance.OnAdInAppRequest += OnInAppRequest;
       
	}

    protected override void OnDestroy()
    {
        // Removes the handlers only while the controller instance is still present.
        if (SA_Singleton<AndroidAdMobController>.Instance)
        {
            SA_Singleton<AndroidAdMobController>.Instance.OnInterstitialLoaded -= onActionInterstitialLoaded;
            SA_Singleton<AndroidAdMobController>.Instance.OnInterstitialFailedLoading -= onActionInterstitialFailedLoading;
            SA_Singleton<AndroidAdMobController>.Instance.OnInterstitialOpened -= onActionInterstitialOpened;
            SA_Singleton<AndroidAdMobController>.Instance.OnInterstitialClosed -= onActionInterstitialClosed;
            SA_Singleton<AndroidAdMobController>.Instance.OnInterstitialLeftApplication -= onActionInterstitialClick;
            SA_Singleton<AndroidAdMobController>.Instance.OnAdInAppRequest -= OnInAppRequest;
        }
        base.OnDestroy();

    }
    /// <summary>
    /// Every in-app purchase request coming from an ad is reported back as resolved successfully,
    /// whatever its data.
    /// </summary>
    void OnInAppRequest(string _data)
    {

        SA_Singleton<AndroidAdMobController>.Instance.RecordInAppResolution(GADInAppResolution.RESOLUTION_SUCCESS);
    }

    /// <summary>
    /// Readiness is set before the callback runs, so a listener can already see
    /// IsInterstitialAdReady as true inside it.
    /// </summary>
    void onActionInterstitialLoaded()
    {
        m_IsInterstitialAdReady = true;
        Logger.Log("admob interstitial loaded");
        cbActionInterstitialLoaded();
    }
    /// <summary>
    /// Reports the failure and schedules one more load; the ready flag is not touched.
    /// </summary>
    void onActionInterstitialFailedLoading()
    {
        Logger.Log("admob interstitial load-failed");
        cbActionInterstitialFailedLoad();
        StartCoroutine(crWaitLoadInterstitial());
    }
    /// <summary>
    /// Each failed load starts one of these, so a failing ad source gets one new request every 15
    /// seconds instead of an immediate loop.
    /// </summary>
    IEnumerator crWaitLoadInterstitial()
    {
        yield return new WaitForSeconds(15);
        LoadInterstitialAd();
    }
    /// <summary>
    /// Clears readiness as soon as the ad is shown so the same ad is not reported ready again.
    /// </summary>
    void onActionInterstitialOpened()
    {
        m_IsInterstitialAdReady = false;
        Logger.Log("admob interstitial opened");
        cbActionInterstitialOpened();
    }
    /// <summary>
    /// Requests the next interstitial right away so one can be ready for the following show.
    /// </summary>
    void onActionInterstitialClosed()
    {
        Logger.Log("admob interstitial closed");
        cbActionInterstitialClosed();
        LoadInterstitialAd();
    }
    void onActionInterstitialClick()
    {
        Logger.Log("admob interstitial click");
		cbActionInterstitialClick();
    }

    public void StartInterstitialAd()
    {
        Logger.Log("admob start-interstitialAd");
        SA_Singleton<AndroidAdMobController>.Instance.StartInterstitialAd();
    }
    /// <summary>
    /// Only starts a request; readiness shows up later through IsInterstitialAdReady once the
    /// loaded handler runs.
    /// </summary>
    public void LoadInterstitialAd()
    {
        SA_Singleton<AndroidAdMobController>.Instance.LoadInterstitialAd();
    }
    public void ShowInterstitialAd()
    {
        SA_Singleton<AndroidAdMobController>.Instance.ShowInterstitialAd();
    }
	/// <summary>
	/// Stores the options before creating, so a retry after a failed load rebuilds the same banner;
	/// if the controller returns no banner, the options stay stored and ShowBanner tries again.
	/// </summary>
	public void CreateBanner(bool _bShowOnLoad = true, TextAnchor _anchor = TextAnchor.LowerCenter, GADBannerSize _bannersize = GADBannerSize.SMART_BANNER)
	{
        if (m_Banner != null)
            return;

        m_bo.isSetCreate = true;
        m_bo.isPos = false;
        m_bo.showOnLoad = _bShowOnLoad;
        m_bo.anchor = _anchor;
        m_bo.bannerSize = _bannersize;

		m_Banner = SA_Singleton<AndroidAdMobController>.Instance.CreateAdBanner(_anchor, _bannersize) as AndroidADBanner;
		if(m_Banner != null)
		{
            m_Banner.OnLoadedAction += onBannerLoadedAction;
            m_Banner.OnFailedLoadingAction += onBannerLoadFailed;
            m_Banner.OnLeftApplicationAction += onBannerClick;
            m_Banner.ShowOnLoad = _bShowOnLoad;
		}
	}
    /// <summary>
    /// Pixel-positioned variant; setting isPos makes replays use x and y instead of the anchor.
    /// </summary>
    public void CreateBanner(int _x,int _y,bool _bShowOnLoad = true, GADBannerSize _bannersize = GADBannerSize.SMART_BANNER)
    {
        if(m_Banner != null)
            return;

        m_bo.isSetCreate = true;
        m_bo.isPos = true;
        m_bo.showOnLoad = _bShowOnLoad;
        m_bo.x = _x;
        m_bo.y = _y;
        m_bo.bannerSize = _bannersize;

        m_Banner = SA_Singleton<AndroidAdMobController>.Instance.CreateAdBanner(_x, _y, _bannersize);

        if(m_Banner != null)
        {
            m_Banner.OnLoadedAction += onBannerLoadedAction;
            m_Banner.OnFailedLoadingAction += onBannerLoadFailed;
            m_Banner.OnLeftApplicationAction += onBannerClick;
            m_Banner.ShowOnLoad = _bShowOnLoad;
        }
    }
    /// <summary>
    /// Replays the most recent creation call from m_bo, so it only makes sense after a CreateBanner
    /// call has filled it.
    /// </summary>
    void CreateBannerByOptions()
    {
        if(m_bo.isPos)
            CreateBanner(m_bo.x, m_bo.y, m_bo.showOnLoad, m_bo.bannerSize);
        else
            CreateBanner(m_bo.showOnLoad, m_bo.anchor, m_bo.bannerSize);
    }
	/// <summary>
	/// Hides the banner, asks the controller to destroy it by id, then drops the reference so a new
	/// banner may be created.
	/// </summary>
	public void DestroyBanner()
	{
        if (m_Banner == null)
            return;
        m_Banner.Hide();
		SA_Singleton<AndroidAdMobController>.Instance.DestroyBanner(m_Banner.id);
        m_Banner = null;
	}

    /// <summary>
    /// Only logs; whether the banner appears is decided by its ShowOnLoad flag.
    /// </summary>
    void onBannerLoadedAction(GoogleMobileAdBanner _banner)
    {
		Logger.Log("admob banner load " + _banner.IsLoaded);
    }
    void onBannerLoadFailed(GoogleMobileAdBanner _banner)
    {
        Logger.Log("admob banner load failed");
        StartCoroutine(crWaitLoadBanner());
    }
    /// <summary>
    /// DestroyBanner runs before the first yield, so m_Banner is null during the 15 second wait; if
    /// nothing created a banner meanwhile, the stored options are replayed.
    /// </summary>
    IEnumerator crWaitLoadBanner()
    {
        DestroyBanner();
        yield return new WaitForSeconds(15);
        if (m_Banner == null)
            CreateBannerByOptions();
    }
    /// <summary>
    /// Leaving the application from a banner is counted as a banner click in analytics.
    /// </summary>
    void onBannerClick(GoogleMobileAdBanner _banner)
    {
        Analytics.Send_Banner_Click();
    }
    

	/// <summary>
	/// No banner but one was requested before: recreate it with its last options; loaded and off
	/// screen: show it now; otherwise, still loading or already visible: flag it to appear when
	/// loaded.
	/// </summary>
	public void ShowBanner()
	{
        if(m_Banner == null)
        {
            if (m_bo.isSetCreate)
                CreateBannerByOptions();
        }
		else if (m_Banner.IsLoaded && !m_Banner.IsOnScreen)
			m_Banner.Show();
		else
			m_Banner.ShowOnLoad = true;
	}

	/// <summary>
	/// Mirror of ShowBanner: a loaded banner on screen is hidden, a banner still loading is told
	/// not to appear on load, and with no banner nothing happens while m_bo is kept.
	/// </summary>
	public void HideBanner()
	{
        if (m_Banner == null)
            return;
		if (m_Banner.IsLoaded)
		{
			if (m_Banner.IsOnScreen)
				m_Banner.Hide();
		}
		else
			m_Banner.ShowOnLoad = false;
	}

}
