/*
 * Loads Google Play achievements once, then forwards progress to them. LoadAchievements ignores
 * calls while a load is running or after a load has succeeded. On success it raises
 * cbActionAchievementLoaded and starts listening for achievement updates, which it relays as ids
 * through cbActionAchievementUpdated. UpdateAchievement does nothing until a load has succeeded;
 * after that it increments incremental achievements and unlocks the others.
 */
using UnityEngine;
using System;

public class GoogleAchievementSystem : csSingleton<GoogleAchievementSystem>
{
    public static System.Action<bool> cbActionAchievementLoaded = delegate( bool a ){};
    public static System.Action<string> cbActionAchievementUpdated = delegate( string a ){};

    /// <summary>
    /// m_bLoading blocks duplicate requests. m_bLoadisDone stays true after the first success, so
    /// no reload follows.
    /// </summary>
    bool m_bLoading = false;
    bool m_bLoadisDone = false;
    public bool IsLoaded{get{return m_bLoadisDone;}}

    public override void Startup()
    {
        if( m_bStartup )
            return;
        m_bStartup = true;
        DontDestroyOnLoad( gameObject );
    }

    protected override void OnDestroy()
    {
        // prevent destroyed instance.
        if (SA_Singleton<GooglePlayManager>.IsDestroyed == false)
        {
            GooglePlayManager.ActionAchievementUpdated -= onActionAchievementUpdated;
        }

        base.OnDestroy();
    }

    public void ResetAchievement( string _achievementId )
    {
        // A null or empty id resets every achievement, not just one.
        if (string.IsNullOrEmpty(_achievementId))
        {
            //모두 삭제
            SA_Singleton<GooglePlayManager>.Instance.ResetAllAchievements();
        }
        else
        {
            //현재 업적만 삭제
            SA_Singleton<GooglePlayManager>.Instance.ResetAchievement(_achievementId);
        }
    }

    public void LoadAchievements()
    {
        if(m_bLoadisDone)
        {
            Logger.Log("achievement already loaded" );
            return;
        }

        if(m_bLoading)
        {
            Logger.Log("achievement already loading" );
            return;
        }

        m_bLoading = true;

        GooglePlayManager.ActionAchievementsLoaded += onActionAchievementsLoaded;
        SA_Singleton<GooglePlayManager>.Instance.LoadAchievements();
    }

    void onActionAchievementsLoaded( GooglePlayResult _result )
    {
        m_bLoading = false;
        // The handler is removed on the first result, so after a failed load another
        // LoadAchievements call can retry.
        GooglePlayManager.ActionAchievementsLoaded -= onActionAchievementsLoaded;

        Logger.Log("achievement ActionAchievementsLoaded: " + _result.IsSucceeded );
        if ( _result.IsSucceeded )
        {
            m_bLoadisDone = true;

            //업적 다 받아옴.
            Logger.Log( "achievement Total Achievements:" + SA_Singleton<GooglePlayManager>.Instance.Achievements.Count.ToString() );

            //업적 정보 갱신
            cbActionAchievementLoaded( true );

            // The update listener is added only after a successful load, which can happen only
            // once.
            GooglePlayManager.ActionAchievementUpdated += onActionAchievementUpdated;
        }
        else
        {
            AN_PoupsProxy.showMessage ("Achievements Loaded error: " , _result.Message);

            cbActionAchievementLoaded( false );
        }
    }

    void onActionAchievementUpdated(GP_AchievementResult _result)
    {
        string achievementid = _result.achievementId;

        // Failed updates are not passed on to listeners.
        if (_result.IsSucceeded)
        {
            //업적 갱신됨.
            cbActionAchievementUpdated(achievementid);
        }
    }

    // 진행 또는 달성
    public void UpdateAchievement(string _achievementId, int _step = 1 )
    {
        if( m_bLoadisDone == false )
        {
            Logger.Log( "achievement info is not loaded");
            return;
        }

        //업적 체크
        GPAchievement data = SA_Singleton<GooglePlayManager>.Instance.GetAchievement(_achievementId);
        if(data == null)
        {
            Logger.Log("achievement invalid id: " + _achievementId );
            return;
        }

        // 이미 달성함
        if( data.State == GPAchievementState.STATE_UNLOCKED )
        {
            Logger.Log("achievement already unlocked achievement" );
            return;
        }

        if ( data.Type == GPAchievementType.TYPE_INCREMENTAL )
        {
            //업적 달성.
            if ( data.CurrentSteps < data.TotalSteps )
            {
                Logger.Log( "achievement step: " + data.CurrentSteps );

                // 업적 카운트 증가.
                SA_Singleton<GooglePlayManager>.Instance.IncrementAchievement(_achievementId, _step);
            }
        }
        else
        {
            Logger.Log( "achievement Unlock " + _achievementId );
            // Non-incremental achievements are unlocked outright, and _step is ignored.
            SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(_achievementId);
        }
    }

    //업적 UI시작
    public void ShowAchievementUI()
    {
        SA_Singleton<GooglePlayManager>.Instance.ShowAchievementsUI();
    }
}
