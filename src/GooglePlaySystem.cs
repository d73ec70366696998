/*
 * Connects the game to Google Play game services through the plugin's static events and
 * singletons, logs the results and republishes the main ones as public static callbacks. Startup
 * subscribes the long-lived handlers and starts Google Analytics tracking; OnDestroy removes each
 * group only while its plugin singleton still exists. Leaderboard and package-info loads attach a
 * one-shot handler just before the request and detach it inside that handler. ShowLeaderBoardsUI
 * stores a pending action in ConnectionAction when not connected, and the connection result
 * handler runs that action on success and resets it either way.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class GooglePlaySystem : csSingleton<GooglePlaySystem>
{
    /// <summary>
    /// Action to run once a connection attempt succeeds; only ShowLeaderBoardUI triggers anything
    /// in the connection result handler.
    /// </summary>
    public enum eConnectAction
    {
        None,
        ShowLeaderBoardUI,
        Max
    }
    

    eConnectAction m_eConnectionAction = eConnectAction.None;
    /// <summary>
    /// Dialog shown for pending game requests, kept so its completion handler can be detached once
    /// the player answers.
    /// </summary>
    AndroidDialog m_dlgPendingGameRequest = null;

    /// <summary>
    /// Empty default delegates let the handlers invoke these without null checks.
    /// </summary>
    public static System.Action cbActionPlayerConnected = delegate() { };
    public static System.Action cbActionPlayerDisconnected = delegate() { };
    public static System.Action<bool> cbActionConnectionResultReceived = delegate(bool a) { };
    public static System.Action<PackageAppInfo> cbActionPackageInfoLoaded = delegate(PackageAppInfo a) { };
    public static System.Action<bool> cbActionLeaderboardsLoaded = delegate(bool a) { };

    /// <summary>
    /// Static so CurrentAccount can be read without the instance; filled on connect and reset to
    /// empty on disconnect.
    /// </summary>
    static string m_currentAccount = string.Empty;

    public eConnectAction ConnectionAction { get { return m_eConnectionAction; } set { m_eConnectionAction = value; } }

    /// <summary>
    /// Guarded by m_bStartup so the handlers are added once; the object survives scene loads, so
    /// these subscriptions stay in place.
    /// </summary>
    public override void Startup()
    {
        if (m_bStartup)
            return;
        m_bStartup = true;
        DontDestroyOnLoad(gameObject);
        GooglePlayConnection.ActionPlayerConnected += onActionPlayerConnected;
        GooglePlayConnection.ActionPlayerDisconnected += onActionPlayerDisconnected;
        GooglePlayConnection.ActionConnectionResultReceived += onActionConnectionResultReceived;
        GooglePlayManager.ActionScoreSubmited += onActionScoreSubmited;
        GooglePlayManager.ActionScoresListLoaded += onActionScoresListLoaded;
        GooglePlayManager.ActionSendGiftResultReceived += onActionSendGiftResultReceived;
        GooglePlayManager.ActionPendingGameRequestsDetected += onActionPendingGameRequestsDetected;
        GooglePlayManager.ActionGameRequestsAccepted += onActionGameRequestAccepted;
        GooglePlayManager.ActionOAuthTokenLoaded += onActionOAuthTokenLoaded;
        GooglePlayManager.ActionAvailableDeviceAccountsLoaded += onActionAvailableDeviceAccountsLoaded;
        GooglePlayRTM.ActionDataRecieved += onActionDataReceived;

		// Starts Google Analytics tracking with a fixed tracker id and turns on advertising id
		// collection.
		SA_Singleton<AndroidGoogleAnalytics>.Instance.StartTracking();
		SA_Singleton<AndroidGoogleAnalytics>.Instance.SetTrackerID("UA-00000000-0");
		SA_Singleton<AndroidGoogleAnalytics>.Instance.EnableAdvertisingIdCollection (true);

    }

    /// <summary>
    /// Each event group is detached only if its plugin singleton is not already destroyed, so
    /// teardown in any order does not touch a destroyed singleton.
    /// </summary>
    protected override void OnDestroy()
    {
        if (!SA_Singleton<GooglePlayConnection>.IsDestroyed)
        {
            GooglePlayConnection.ActionPlayerConnected -= onActionPlayerConnected;
            GooglePlayConnection.ActionPlayerDisconnected -= onActionPlayerDisconnected;
            GooglePlayConnection.ActionConnectionResultReceived -= onActionConnectionResultReceived;
        }

        if(!SA_Singleton<GooglePlayManager>.IsDestroyed)
        {
            GooglePlayManager.ActionScoreSubmited -= onActionScoreSubmited;
            GooglePlayManager.ActionScoresListLoaded -= onActionScoresListLoaded;
            GooglePlayManager.ActionSendGiftResultReceived -= onActionSendGiftResultReceived;
            GooglePlayManager.ActionPendingGameRequestsDetected -= onActionPendingGameRequestsDetected;
            GooglePlayManager.ActionGameRequestsAccepted -= onActionGameRequestAccepted;
            GooglePlayManager.ActionOAuthTokenLoaded -= onActionOAuthTokenLoaded;
            GooglePlayManager.ActionAvailableDeviceAccountsLoaded -= onActionAvailableDeviceAccountsLoaded;
        }

        if (!SA_Singleton<GooglePlayRTM>.IsDestroyed)
            GooglePlayRTM.ActionDataRecieved -= onActionDataReceived;

        base.OnDestroy();

    }
    /// <summary>
    /// If the connection already exists when this object starts, the connected event may have fired
    /// before anything listened, so the handler runs by hand to fill the account and notify
    /// listeners.
    /// </summary>
    void Start()
    {
		if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) 
		{
			onActionPlayerConnected ();
		}
    }
    
    public void Connect()
    {
        SA_Singleton<GooglePlayConnection>.Instance.Connect();
    }

    public static string CurrentAccount { get { return m_currentAccount; } }
    
    /// <summary>
    /// Reads through the manager's player object, so that object must exist when this is called.
    /// </summary>
    public string GetCurrentPlayerId()
    {
        return SA_Singleton<GooglePlayManager>.Instance.player.playerId;
    }
    
    /// <summary>
    /// The account is stored before listeners are notified, so they can read CurrentAccount inside
    /// the callback.
    /// </summary>
    void onActionPlayerConnected()
    {
		m_currentAccount = SA_Singleton<GooglePlayManager>.Instance.currentAccount;
        Logger.Log("gps connected: " + m_currentAccount);
        cbActionPlayerConnected();
    }

    /// <summary>
    /// The handler is added before the request so a fast reply is not missed, and it removes itself
    /// after the first result.
    /// </summary>
    public void LoadPackageInfo()
    {
        //register for package info loaded 
         AndroidAppInfoLoader.ActionPacakgeInfoLoaded += onActionPackageInfoLoaded;
        //load package info 
        SA_Singleton<AndroidAppInfoLoader>.Instance.LoadPackageInfo();
    }

    void onActionPackageInfoLoaded(PackageAppInfo PackageInfo)
    {
        //unregister as we don't need it any more 
        AndroidAppInfoLoader.ActionPacakgeInfoLoaded -= onActionPackageInfoLoaded;

        Logger.Log("gps pi loaded");
        cbActionPackageInfoLoaded(PackageInfo);
    }

    /// <summary>
    /// Logs the old account before clearing it to empty, then notifies listeners.
    /// </summary>
    void onActionPlayerDisconnected()
    {
        Logger.Log("gps disconnected: " + m_currentAccount);
		m_currentAccount = string.Empty;

        cbActionPlayerDisconnected();
    }

    /// <summary>
    /// Listeners get only the success flag. On success the pending ConnectionAction runs;
    /// afterwards it is reset to None whatever the outcome, so a failed attempt does not carry the
    /// leaderboard request into a later connection.
    /// </summary>
    void onActionConnectionResultReceived(GooglePlayConnectionResult _result)
    {
        Logger.Log("gps connection result: " + _result.code.ToString());
        cbActionConnectionResultReceived(_result.IsSuccess);
        if (_result.IsSuccess)
        {
            switch (ConnectionAction)
            {
                case eConnectAction.ShowLeaderBoardUI: ShowLeaderBoardsUI(); break;
                default:
                    break;
            }
        }
        else
        {
        }

        ConnectionAction = eConnectAction.None;
    }

    /// <summary>
    /// The handler is attached per request and detaches itself on the first result, which listeners
    /// receive as a bool.
    /// </summary>
    public void LoadLeaderBoards()
    {
        GooglePlayManager.ActionLeaderboardsLoaded += onActionLeaderboardsLoaded;
        SA_Singleton<GooglePlayManager>.Instance.LoadLeaderBoards();
    }
    void onActionLeaderboardsLoaded(GooglePlayResult _result)
    {
        GooglePlayManager.ActionLeaderboardsLoaded -= onActionLeaderboardsLoaded;

        Logger.Log("gps leaderboards loaded: " + _result.IsSucceeded);
        cbActionLeaderboardsLoaded(_result.IsSucceeded);
    }

    /// <summary>
    /// When CheckState reports no connection, records ShowLeaderBoardUI and starts connecting, and
    /// onActionConnectionResultReceived opens the UI after a successful connection; otherwise the
    /// UI opens at once.
    /// </summary>
    public void ShowLeaderBoardsUI()
    {
        if(GooglePlayConnection.CheckState() == false) 
        {
            GooglePlaySystem.inst().ConnectionAction = eConnectAction.ShowLeaderBoardUI;
            GooglePlaySystem.inst().Connect();
        } 
        else 
        {
            SA_Singleton<GooglePlayManager>.Instance.ShowLeaderBoardsUI();
        }
    }

    /// <summary>
    /// Passes the score straight to the manager; the outcome arrives later through
    /// onActionScoreSubmited, which only logs it.
    /// </summary>
    public void SubmitScoreById(string _leaderboardId, long _score)
    {
        Logger.LogFormat(0, "gps submitscore: {0}", _score);
        SA_Singleton<GooglePlayManager>.Instance.SubmitScoreById(_leaderboardId, _score);
    }
    void onActionScoreSubmited(GP_LeaderboardResult _result)
    {
        Logger.LogFormat(0, "gps score-submited: {0} - {1}", _result.Leaderboard.Name, _result.Message);
    }

    /// <summary>
    /// Logs the current player's all-time global score when the result carries a leaderboard,
    /// otherwise logs that none came back.
    /// </summary>
    void onActionScoresListLoaded(GP_LeaderboardResult _result)
    {
        GPLeaderBoard currentLeaderboard = _result.Leaderboard;
        if (currentLeaderboard != null)
        {
            GPScore playerScore = currentLeaderboard.GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL);
            Logger.LogFormat(0, "gps scorelistloaded: id={0}, name{1}, score={2}", currentLeaderboard.Id, currentLeaderboard.Name, playerScore.ToString());
        }
        else
        {
            Logger.Log("gps scorelistloaded: null leaderboard");
        }        
    }
    
    void onActionSendGiftResultReceived(GooglePlayGiftRequestResult _result)
    {
        Logger.Log("gps sendgiftresult: " + _result.code.ToString());
    }
    /// <summary>
    /// Shows a yes/no dialog and keeps it so the answer can be handled in
    /// onPromptGiftDialogCompleted.
    /// </summary>
    void onActionPendingGameRequestsDetected(List<GPGameRequest> list)
    {
        Logger.Log("gps pendinggamerequests: ");
        m_dlgPendingGameRequest = AndroidDialog.Create("Pending Gifts Detected", "You got few gifts from your friends, do you whant to take a look?");
        m_dlgPendingGameRequest.ActionComplete += onPromptGiftDialogCompleted;
    }
    /// <summary>
    /// Detaches from the dialog and forgets it before acting; only YES opens the plugin's accept
    /// dialog, and any other answer does nothing.
    /// </summary>
    void onPromptGiftDialogCompleted(AndroidDialogResult _result)
    {
        if (m_dlgPendingGameRequest != null)
        {
            m_dlgPendingGameRequest.ActionComplete -= onPromptGiftDialogCompleted;
            m_dlgPendingGameRequest = null;
        }
        switch (_result)
        {
            case AndroidDialogResult.YES:
                {
                    SA_Singleton<GooglePlayManager>.Instance.ShowRequestsAccepDialog();
                    break;
                }
            default: break;
        }
    }

    /// <summary>
    /// Shows one popup per accepted request with its payload and gathers all payloads into a single
    /// log entry.
    /// </summary>
    void onActionGameRequestAccepted(List<GPGameRequest> _list)
    {
        StringBuilder stb = new StringBuilder();
        stb.AppendLine("gps gamerequestaccepted ");
        foreach (GPGameRequest r in _list)
        {
            AN_PoupsProxy.showMessage("Gift accepted", r.playload + " is excepted");
            stb.AppendLine(r.playload);
        }
        Logger.Log(stb.ToString());

    }

    /// <summary>
    /// The popup shows the manager's stored token, not the string passed to this handler.
    /// </summary>
    void onActionOAuthTokenLoaded(string _result)
    {
        Logger.Log("gps OAuthTokenLoaded");
        AN_PoupsProxy.showMessage("Token Loaded", SA_Singleton<GooglePlayManager>.Instance.loadedAuthToken);
    }
    
    /// <summary>
    /// Builds one message with each account on its own line under a heading, logs it and shows it
    /// in a popup.
    /// </summary>
    void onActionAvailableDeviceAccountsLoaded(List<string> list)
    {
        System.Text.StringBuilder stb = new System.Text.StringBuilder();
        stb.AppendLine("Device contains following google accounts");
        foreach (string a in list)
        {
            stb.AppendLine(a);
        }

        string msg = stb.ToString();
        Logger.Log("gps AvailableDeviceAccounts : " + msg);
        AN_PoupsProxy.showMessage("Accounts Loaded", msg);

    }
    void onActionDataReceived(GP_RTM_Network_Package _package)
    {
    }

}
