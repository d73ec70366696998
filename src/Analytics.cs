/*
 * Reports gameplay and ad events to Google Analytics through the AndroidGoogleAnalytics singleton,
 * each as a category, action and label. Play events bump a PlayerData counter first and send the
 * new count as the label. Ad events send the player's account id as the label, taken from
 * GetAccount.
 */
using UnityEngine;

public class Analytics
{
    static string GetAccount()
    {
        // When no Google Play account is signed in, this falls back to the locally generated
        // PlayerData user id so that ad events still carry an identifier.
        string account = GooglePlaySystem.CurrentAccount;
        // 로그인을 하지않았다면,, data 를 지워지면안되므로, 생성한 account 을 사용함.
        // 기기데이터 지우고 다시 게임 시작하면 새로운 ID 가 생성됨.
        if(string.IsNullOrEmpty(account))
        {
            account = PlayerData.inst().UserId;
        }
        
        return account;
    }

    // 플레이
    public static void Send_Play_GameStart( )
    {
        // The counter is incremented before sending, so the first start reports label "1". Nothing
        // here saves the counter.
        PlayerData.inst().m_gameStartCount++;
        SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent( "VR_Play", "Game_Start", PlayerData.inst().m_gameStartCount.ToString() );
    }     
    public static void Send_Play_GameCount()
    {
        // GlobalData.SetResult calls this, so one count is sent for each result recorded.
        PlayerData.inst().m_gameCount++;
        SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent( "VR_Play", "Game_Count", PlayerData.inst().m_gameCount.ToString() );
    }
    
    // UnityAds
    public static void Send_UnityAds_Finish( )
    {
        SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent( "VR_Unity_Ads", "Finish", GetAccount() );
    }

    public static void Send_UnityAds_Skip( )
    {
        SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent( "VR_Unity_Ads", "Skip", GetAccount() );
    }

    public static void Send_UnityAds_Fail( )
    {
        SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent( "VR_Unity_Ads", "Fail", GetAccount() );
    }

    // Admob
    public static void Send_InterstitialAds_Open( )
    {
        SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent( "VR_InterstitialAd", "Open", GetAccount() );
    }

    public static void Send_InterstitialAds_Click( )
    {
        SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent( "VR_InterstitialAd", "Click", GetAccount() );
    }

    public static void Send_Banner_Click()
    {
        SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("VR_Banner", "Click", GetAccount());
    }
}
