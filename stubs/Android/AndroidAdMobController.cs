// Stand-in for the Android native plugin (AdMob): ads load at once and show as log lines ("ad: ...");
// a banner fails to load while a test's own IsNetworkReachable is false.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GADBannerSize
{
    SMART_BANNER = 1
}

public enum GADInAppResolution
{
    RESOLUTION_SUCCESS
}

public enum GoogleGender
{
    Male = 1
}

public enum AndroidMonth
{
    MARCH = 2
}

public interface GoogleMobileAdBanner
{
    int id { get; }
    bool IsLoaded { get; }
    bool IsOnScreen { get; }
    bool ShowOnLoad { get; set; }
    event Action<GoogleMobileAdBanner> OnLoadedAction;
    event Action<GoogleMobileAdBanner> OnFailedLoadingAction;
    event Action<GoogleMobileAdBanner> OnLeftApplicationAction;
    void Show();
    void Hide();
}

public class AndroidADBanner : GoogleMobileAdBanner
{
    int m_id;
    bool m_isLoaded;
    bool m_isOnScreen;
    bool m_showOnLoad = true;

    public event Action<GoogleMobileAdBanner> OnLoadedAction;
    public event Action<GoogleMobileAdBanner> OnFailedLoadingAction;
    public event Action<GoogleMobileAdBanner> OnLeftApplicationAction;

    public AndroidADBanner(int id)
    {
        m_id = id;
    }

    public int id { get { return m_id; } }
    public bool IsLoaded { get { return m_isLoaded; } }
    public bool IsOnScreen { get { return m_isOnScreen; } }
    public bool ShowOnLoad { get { return m_showOnLoad; } set { m_showOnLoad = value; } }

    internal void Load(bool isNetworkReachable)
    {
        if (!isNetworkReachable)
        {
            if (OnFailedLoadingAction != null)
                OnFailedLoadingAction(this);
            return;
        }
        m_isLoaded = true;
        if (OnLoadedAction != null)
            OnLoadedAction(this);
        if (m_showOnLoad)
            Show();
    }

    public void Show()
    {
        m_isOnScreen = true;
        Debug.Log("ad: banner show");
    }

    public void Hide()
    {
        m_isOnScreen = false;
        Debug.Log("ad: banner hide");
    }
}

public class AndroidAdMobController : SA_Singleton<AndroidAdMobController>
{
    public event Action OnInterstitialLoaded;
    public event Action OnInterstitialFailedLoading;
    public event Action OnInterstitialOpened;
    public event Action OnInterstitialClosed;
    public event Action OnInterstitialLeftApplication;
    public event Action<string> OnAdInAppRequest;

    // Tests only (never set by the game or the example): false is a device with no network.
    public bool IsNetworkReachable = true;

    string m_bannerUnitId;
    string m_interstitialUnitId;
    GoogleGender m_gender;
    List<string> m_keywords = new List<string>();
    DateTime m_birthday;
    bool m_childDirected;
    GADInAppResolution m_lastInAppResolution;

    bool m_interstitialLoaded;
    int m_lastBannerId;
    List<AndroidADBanner> m_bannersToLoad = new List<AndroidADBanner>();

    public void Init(string adUnitId) { m_bannerUnitId = adUnitId; }
    public void SetInterstisialsUnitID(string adUnitId) { m_interstitialUnitId = adUnitId; }
    public void SetGender(GoogleGender gender) { m_gender = gender; }
    public void AddKeyword(string keyword) { m_keywords.Add(keyword); }
    public void SetBirthday(int year, AndroidMonth month, int day) { m_birthday = new DateTime(year, (int)month + 1, day); }
    public void TagForChildDirectedTreatment(bool tagForChildDirectedTreatment) { m_childDirected = tagForChildDirectedTreatment; }
    public void RecordInAppResolution(GADInAppResolution resolution) { m_lastInAppResolution = resolution; }

    public void LoadInterstitialAd()
    {
        m_interstitialLoaded = true;
        if (OnInterstitialLoaded != null)
            OnInterstitialLoaded();
    }

    public void ShowInterstitialAd()
    {
        if (!m_interstitialLoaded)
            return;
        m_interstitialLoaded = false;
        Debug.Log("ad: interstitial");
        if (OnInterstitialOpened != null)
            OnInterstitialOpened();
        // In this stub, Closed is raised straight after Opened; with AdMob, an interstitial closes
        // only when the user dismisses it.
        if (OnInterstitialClosed != null)
            OnInterstitialClosed();
    }

    public void StartInterstitialAd()
    {
        LoadInterstitialAd();
        ShowInterstitialAd();
    }

    public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
    {
        return NewBanner();
    }

    public GoogleMobileAdBanner CreateAdBanner(int x, int y, GADBannerSize size)
    {
        return NewBanner();
    }

    public void DestroyBanner(int id)
    {
        // Only banners that are still waiting to load are dropped, so a banner already shown stays
        // on screen, whereas the real plugin removes a destroyed banner from view.
        m_bannersToLoad.RemoveAll(b => b.id == id);
    }

    AndroidADBanner NewBanner()
    {
        AndroidADBanner banner = new AndroidADBanner(++m_lastBannerId);
        m_bannersToLoad.Add(banner);
        return banner;
    }

    // A banner loads on the frame after its creation, once the caller has set it up, as on a device.
    void Update()
    {
        AndroidADBanner[] banners = m_bannersToLoad.ToArray();
        m_bannersToLoad.Clear();
        foreach (AndroidADBanner banner in banners)
            banner.Load(IsNetworkReachable);
    }
}
