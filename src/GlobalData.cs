/*
 * A singleton that survives scene loads, starts up the game's services once, and then holds state
 * shared across scenes: the last game's result, the options and a timed double-points bonus.
 * Startup sets up prefs storage, tweening, back-key handling, Google Play, ads and language. It
 * then creates the scene, ship and player-data managers, restores the double-points state and
 * starts a coroutine that ends the bonus when its deadline passes. SetResult copies the player's
 * totals into the result fields, updates PlayerData and saves it. Options and the bonus are
 * persisted through SmartPlayerPrefs under "dodge_" keys.
 */
using UnityEngine;
using System;
using System.Collections;

public class GlobalData : csSingleton<GlobalData>
{
    /// <summary>
    /// Length of one double-points bonus in seconds: 600 s is ten minutes.
    /// </summary>
    const float DOUBLE_TIME = 600f;    //10 분
    [SerializeField]
    eGameMode m_eGameMode;

    public long m_resultPoint = 0;
    public long m_resultScore = 0;
    public long m_resultMeteorKill = 0;

    public bool m_isDoublePoint = false;
    /// <summary>
    /// Wall-clock deadline of the bonus. It matters only while m_isDoublePoint is true and is saved
    /// together with that flag.
    /// </summary>
    DateTime m_doublePointDateTime;

    [SerializeField]
    SceneMgr                m_sceneMgr  = null;//게임에 쓰이는 모든 Scene 관리
    [SerializeField]
    ShipInfoMgr m_shipInfoMgr   = null;//우주선 정보 관리
    [SerializeField]
    PlayerData              m_playerData = null;//게임 플레이 저장 관련

    public Options m_options = new Options();
    /// <summary>
    /// Cached so the polling coroutine reuses one wait object instead of allocating a new one every
    /// half second.
    /// </summary>
    WaitForSeconds m_waitForSeconds = new WaitForSeconds(0.5f);
    /// <summary>
    /// Scratch buffer for serialising the double-points state. Clear or SetBuffer resets it before
    /// each use.
    /// </summary>
    ByteBuffer m_bb = new ByteBuffer(1024);

    public eGameMode GameMode
	{
		get {return m_eGameMode;}
		set {m_eGameMode = value;}
	}

    public override void Startup()
    {
        // This guard turns repeated Startup calls into no-ops, so the static event handlers are
        // not added twice.
        if (m_bStartup)
            return;
        m_bStartup = true;

        DontDestroyOnLoad(gameObject);

        //사라지지 않게
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // SmartPlayerPrefs is initialised before LoadOptions and LoadDoublePoints, which both read
        // from it.
        SmartPlayerPrefs.Init(true);
        LeanTween.init();

        BackKeyScript.Init();

        //게임 서비스를 초이화 함.
        csSingleton<GooglePlaySystem>.inst().Startup();

        LoadOptions();//옵션
        csSingleton<Reticle>.inst().Startup();
        //언어
        LangManager.Init();

        //연결
        InitConnections();

        //스테이지 매니저
        m_sceneMgr = new SceneMgr();

        //우주선 매니저
        m_shipInfoMgr = new ShipInfoMgr();


        //플레이 정보
        m_playerData = new PlayerData();

        // Loaded before the coroutine starts, so its first check already sees the restored flag
        // and deadline.
        LoadDoublePoints();

        StartCoroutine( crDoublePoints() );
    }

    void InitConnections()
    {
        // Admob
        csSingleton<GoogleAdMob>.inst().Startup();
        // These are static events. OnDestroy removes the same handlers so the events stop calling
        // this object once it is destroyed.
        GoogleAdMob.cbActionInterstitialClick += cbActionInterstitialClick;
        csSingleton<GoogleAdMob>.inst().LoadInterstitialAd();

        // UnityAds.
        csSingleton<UnityAds>.inst().Startup();

        GooglePlaySystem.cbActionConnectionResultReceived += cbActionGooglePlayConnectionResult;
        GooglePlaySystem.cbActionPlayerDisconnected += cbActionPlayerDisconnected;
    }

    protected override void OnDestroy()
    {
        // Unhandle Event.
        GooglePlaySystem.cbActionConnectionResultReceived -= cbActionGooglePlayConnectionResult;
        GooglePlaySystem.cbActionPlayerDisconnected -= cbActionPlayerDisconnected;
        GoogleAdMob.cbActionInterstitialClick -= cbActionInterstitialClick;
        base.OnDestroy();
    }

    void cbActionGooglePlayConnectionResult( bool _isSuccess )
    {
        if( _isSuccess )
        {
            // After a successful sign-in, the stored best score is submitted to the high-score
            // leaderboard.
            csSingleton<GlobalData>.inst().SendLeaderBoard_Normal();
        }
    }

    void cbActionPlayerDisconnected()
    {
    }

    void cbActionInterstitialClick()
    {
        Analytics.Send_InterstitialAds_Click();
    }

    public void SetResult()
    {
        Analytics.Send_Play_GameCount();
        Player player = Player.inst();

        // ResultInfo
        m_resultPoint = player.Points;
        m_resultScore = (long)player.Score;
        m_resultMeteorKill = player.MeteorKill;

        // Only the score gained during this game counts toward the standard total, not the score
        // the player started with.
        long scoreDiff = m_resultScore - player.StartScore;
        int playSeconds = player.PlayTimeSeconds;

        PlayerData.inst().m_totalPlaySeconds += playSeconds;

        Logger.Log("play totalplaytime: " + PlayerData.inst().m_totalPlaySeconds);

        // Integer division truncates the gained score into whole standard units. For example, a
        // gain of 250 with a divisor of 100 adds 2.
        long diffStdScore = scoreDiff / GameDefine.GetScoreOnStdSeconds();

        switch( csSingleton<GlobalData>.inst().GameMode )
        {
            case eGameMode.Normal: 
	            {
                    Logger.Log("dodge SetResult: " + eGameMode.Normal);
                    long oldStdTotalScore = PlayerData.inst().m_stdTotalScore;
				    long newStdTotalScore = PlayerData.inst().AddStdTotalScore( diffStdScore );

				    if( newStdTotalScore > oldStdTotalScore )
				    {
				    }

				    // The best score is updated only in Normal mode. Hard mode only logs.
				    if( m_resultScore > PlayerData.inst().m_bestScore )
				    {
					    PlayerData.inst().m_bestScore = m_resultScore;
				    }
	            }
                break;
            case eGameMode.Hard:
                Logger.Log("dodge SetResult: " + eGameMode.Hard);
                break;
        }

        // Called once after the switch, whatever the mode.
        PlayerData.inst().SaveData();
    }

    void SendLeaderBoard_Challenge()
    {
    }

    void SendLeaderBoard_Normal()
    {
        csSingleton<GooglePlaySystem>.inst().SubmitScoreById(GameDefine.LeaderBoard_HighScore, PlayerData.inst().m_bestScore);
    }

    //옵션 세이브 로드
    public void SaveOptions()
    {
        SmartPlayerPrefs.SetInt( "dodge_bgm", m_options.bgm );
        SmartPlayerPrefs.SetInt( "dodge_soundfx", m_options.soundFx );
        SmartPlayerPrefs.SetInt( "dodge_vibration", m_options.vibration );
        SmartPlayerPrefs.SetInt( "dodge_fps", m_options.fps );
    }

    void LoadOptions()
    {
        // The current field values act as defaults when a key is missing, so a first run keeps the
        // Options defaults.
        m_options.bgm = SmartPlayerPrefs.GetInt( "dodge_bgm", m_options.bgm );
        m_options.soundFx = SmartPlayerPrefs.GetInt( "dodge_soundfx", m_options.soundFx );
        m_options.vibration = SmartPlayerPrefs.GetInt( "dodge_vibration", m_options.vibration );
        m_options.fps = SmartPlayerPrefs.GetInt( "dodge_fps", m_options.fps );
    }

    //진동
    public void Vibrate()
    {
        //Options
        if( m_options.vibration == 1)
            Handheld.Vibrate();
    }

    void OnLevelWasLoaded(int level)
    {
        // After every scene load this refreshes the manager's scene record and re-initialises
        // language data. OnLevelWasLoaded is Unity's legacy scene-load callback.
        m_sceneMgr.m_Scene = m_sceneMgr.CurrentScene;
        LangManager.Init();
    }

    public void SetDoublePoints( bool _on)
    {
        m_isDoublePoint = _on;
        if( m_isDoublePoint )
        {
            // Turning the bonus on always restarts a full ten-minute window from now. Turning it
            // off leaves the old deadline stored.
            m_doublePointDateTime = DateTime.Now.AddSeconds( DOUBLE_TIME );
        }
        SaveDoublePoints();
    }

    IEnumerator crDoublePoints()
    {
        while( true )
        {
            // The check runs every 0.5 s, so the bonus can outlast its deadline by up to half a
            // second.
            yield return m_waitForSeconds;
            if( m_isDoublePoint )
            {
                DateTime nowTime = DateTime.Now;
                if( nowTime > m_doublePointDateTime )
                {
                    // Expiry goes through SetDoublePoints so that the off state is saved as well.
                    SetDoublePoints( false );
                }
            }
        }
    }

    public string GetRemainDoubleTime()
    {
        DateTime nowTime = DateTime.Now;
        TimeSpan remainTime = m_doublePointDateTime - nowTime;
        // Only the Minutes and Seconds parts are formatted. For example, 9 min 5 s left gives
        // "09:05".
        string s = string.Format("{0:00}:{1:00}", remainTime.Minutes, remainTime.Seconds);
        return s;
    }

    void SaveDoublePoints()
    {
        m_bb.Clear();
        string strDateTime = HelpUtil.GetDateTimeToString( m_doublePointDateTime );

        // The field order is the stored format: the flag first, then the deadline string.
        // LoadDoublePoints reads them back in the same order.
        m_bb.Write( m_isDoublePoint );
        m_bb.Write( strDateTime );
        int bufferSize = m_bb.GetSize();
        byte[] data = new byte[bufferSize];
        m_bb.CopyBuffer( data, bufferSize );
        // Base64 turns the binary buffer into text so it can be stored as a prefs string.
        string encodedStr = Convert.ToBase64String( data );

        SmartPlayerPrefs.SetString( "dodge_dpt", encodedStr );
    }

    void LoadDoublePoints()
    {
        string key = "dodge_dpt";
        // With no saved entry, the bonus stays at its default of off.
        if( SmartPlayerPrefs.HasKey( key ) == false )
            return;

        string encodedStr = SmartPlayerPrefs.GetString( key );
        byte[] data = Convert.FromBase64String( encodedStr );
        m_bb.SetBuffer( data );

        m_bb.Read(out m_isDoublePoint);
        string strDateTime;
        m_bb.Read(out strDateTime);
        // The deadline is restored unchanged. If it passed while the game was closed, the
        // coroutine turns the bonus off at its first check.
        m_doublePointDateTime = HelpUtil.GetStringToDateTime(strDateTime);
    }


    public void ApplicationQuit()
    {
        Application.Quit();
    }
}
