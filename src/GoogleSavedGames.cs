/*
 * Connects the game to Google Play saved games through the csSingleton base. SaveGameData keeps
 * the payload, save name, description and cover image in fields, and SaveDirect sends them to
 * CreateNewSnapshot. The save-result event clears those fields and reports success through
 * cbActionGameDataSaveResult. LoadGameData asks for the list of available saves and loads the
 * first one by title; the loaded-snapshot handler restores the play-time total and passes the
 * snapshot to cbActionGameDataLoadResult. Startup must run first, because it sets the play-time
 * start mark and subscribes the manager's event handlers.
 */
using UnityEngine;
using System;


public class GoogleSavedGames : csSingleton<GoogleSavedGames>
{
    /// <summary>
    /// The moment play time was last added into m_TotalPlayTime; GetUpdateTotalPlayTime moves it to
    /// now on each call.
    /// </summary>
    private DateTime m_GameStartTime;
    /// <summary>
    /// Whole seconds of play. It is restored from a loaded snapshot's meta and sent with each new
    /// snapshot.
    /// </summary>
    private long m_TotalPlayTime;
    /// <summary>
    /// Default cover image loaded in Startup. SaveGameData uses it when no snapshot texture is
    /// passed.
    /// </summary>
    public Texture2D m_LoadedSaveShot;
    private bool m_bSaving = false;
    /// <summary>
    /// Payload of the pending save. The null check in onActionNewGameSaveRequest reads this field
    /// to decide whether a manager request saves anything.
    /// </summary>
    private byte[] m_SaveData;
    private string m_CurrentSaveName;
    private string m_Description;
    private Texture2D m_SnapShot;
    
    /// <summary>
    /// These start as no-op delegates, so the handlers can invoke them without null checks. A null
    /// snapshot passed to the load result means the account has no saves.
    /// </summary>
    public static Action<GP_Snapshot> cbActionGameDataLoadResult = _=>{ };
    public static Action cbActionGameDataLoadFailed = () => { };
    public static Action<bool> cbActionGameDataSaveResult = _ => { };

    public override void Startup()
    {
        // This guard makes repeated Startup calls harmless, so each manager event is subscribed at
        // most once.
        if (m_bStartup)
            return;
        m_bStartup = true;

        // Keeps this object across scene loads, so the subscribed handlers stay alive between
        // scenes.
        DontDestroyOnLoad(gameObject);
        
        m_GameStartTime = DateTime.Now;

        m_LoadedSaveShot = Resources.Load<Texture2D>("Images/saveshot");
        if (!m_LoadedSaveShot)
            Logger.Log("gsg error - SaveShot null", 2);

        GooglePlaySavedGamesManager.ActionNewGameSaveRequest += onActionNewGameSaveRequest;
        GooglePlaySavedGamesManager.ActionGameSaveLoaded += onActionGameSaveLoaded;
        GooglePlaySavedGamesManager.ActionConflict += onActionConflict;
        GooglePlaySavedGamesManager.ActionGameSaveResult += onActionGameSaveResult;
    }
    protected override void OnDestroy()
    {
        // Unsubscribes only while the manager singleton still exists, because it may already be
        // gone during teardown.
        if (!SA_Singleton<GooglePlaySavedGamesManager>.IsDestroyed)
        {
            // Removing Event Handlers
            GooglePlaySavedGamesManager.ActionNewGameSaveRequest -= onActionNewGameSaveRequest;
            GooglePlaySavedGamesManager.ActionGameSaveLoaded -= onActionGameSaveLoaded;
            GooglePlaySavedGamesManager.ActionConflict -= onActionConflict;
            GooglePlaySavedGamesManager.ActionGameSaveResult -= onActionGameSaveResult;
        }

        // Calls inherited code
        base.OnDestroy();
    }

    /// <summary>
    /// Adds the whole seconds since the last call, or since Startup, and then moves the start mark
    /// to now so no span is counted twice. Example: total 100 and 90.7 s elapsed gives
    /// ts.TotalSeconds 90.7, which the cast truncates to 90, so the total becomes 190.
    /// </summary>
    public long GetUpdateTotalPlayTime()
    {
        DateTime now = DateTime.Now;
        TimeSpan ts = now - m_GameStartTime;
        m_GameStartTime = now;
        m_TotalPlayTime += (long)ts.TotalSeconds;
        return m_TotalPlayTime;
    }
    
    /// <summary>
    /// An empty name becomes the current month, day, year and time as digits with no separators. An
    /// empty description becomes the same parts with slashes and colons.
    /// </summary>
    public void SaveGameData(byte[] _data, string _savename = "", string _desc = "", Texture2D _snapshot = null)
    {
        // Returns before any field changes, so a pending save from an earlier call stays as it
        // was.
        if (_data == null)
        {
            Logger.Log("gsg data is null");
            return;
        }

        if (string.IsNullOrEmpty(_savename))
        {
            m_CurrentSaveName = DateTime.Now.ToString("MMddyyyyHHmmss");
        }
        else
        {
            m_CurrentSaveName = _savename;
        }

        if (string.IsNullOrEmpty(_desc))
        {
            m_Description = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
        }
        else
        {
            m_Description = _desc;
        }

        if (_snapshot == null)
        {
            // Falls back to the image loaded from resources, which is null if Startup could not
            // load it.
            m_SnapShot = m_LoadedSaveShot;
        }
        else
        {
            m_SnapShot = _snapshot;
        }

        m_SaveData = _data;
        m_bSaving = true;
		
        SaveDirect();

    }

    /// <summary>
    /// Also called for the manager's new-save request, so it reuses the fields from the last
    /// SaveGameData; they stay set until a save result clears them, and with none the request
    /// saves nothing.
    /// </summary>
    private void SaveDirect()
    {
        m_bSaving = true;
        // Reads m_SaveData.Length, so both callers make sure the payload is non-null first.
        Logger.LogFormat(0, "gsg SaveGameData: datasize={0}, playtime={1}, savename={2}, desc={3}", 
            m_SaveData.Length, m_TotalPlayTime, m_CurrentSaveName, m_Description);
        if (m_SnapShot)
            Logger.LogFormat(0, "gsg SnapShot: w={0}, h={1}, format={2}", 
                m_SnapShot.width, m_SnapShot.height, m_SnapShot.format);
        // Refreshes the play-time total just before the snapshot call, so the saved total includes
        // the session up to this moment.
        GetUpdateTotalPlayTime();
        SA_Singleton<GooglePlaySavedGamesManager>.Instance.CreateNewSnapshot(
            m_CurrentSaveName, m_Description, m_SnapShot,
            m_SaveData, m_TotalPlayTime);
    }
    
    private void onActionNewGameSaveRequest()
    {
        Logger.Log("gsg NewGameSaveRequest");
        if (m_SaveData == null)
        {
            Logger.Log("gsg data is null");
            return;
        }
        SaveDirect();
    }
    
    /// <summary>
    /// Clears the pending fields whether or not the save succeeded, so a later manager request
    /// without a new SaveGameData saves nothing.
    /// </summary>
    private void onActionGameSaveResult(GP_SpanshotLoadResult _result)
    {
        Logger.Log("gsg GameSaveResult: " + _result.response);
        m_bSaving = false;
        m_SaveData = null;
        m_SnapShot = null;
        m_CurrentSaveName = string.Empty;
        m_Description = string.Empty;

        cbActionGameDataSaveResult(_result.IsSucceeded);
    }

    /// <summary>
    /// Subscribes on each call, and the handler unsubscribes itself on its first result, so each
    /// call handles one list result.
    /// </summary>
    public void LoadGameData()
    {
        Logger.Log("gsg LoadGameData");
        GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded += onActionAvailableGameSavesLoaded;
        SA_Singleton<GooglePlaySavedGamesManager>.Instance.LoadAvailableSavedGames();
    }
    
    private void onActionAvailableGameSavesLoaded(GooglePlayResult _result)
    {
        GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded -= onActionAvailableGameSavesLoaded;
        Logger.Log("gsg ActionAvailableGameSavesLoaded: " + _result.IsSucceeded);
        if (_result.IsSucceeded)
        {
            // Only the first entry of AvailableGameSaves is loaded. Its Title is the name passed
            // to LoadSpanshotByName, and the result arrives through ActionGameSaveLoaded.
            if (SA_Singleton<GooglePlaySavedGamesManager>.Instance.AvailableGameSaves.Count > 0)
            {
                GP_SnapshotMeta availableGameSave = SA_Singleton<GooglePlaySavedGamesManager>.Instance.AvailableGameSaves[0];
                SA_Singleton<GooglePlaySavedGamesManager>.Instance.LoadSpanshotByName(availableGameSave.Title);
            }
            else
            {
                Logger.Log("gsg no available data");
                // An empty list is reported as a null snapshot through the result callback, which
                // is not the same as the failure callback.
                cbActionGameDataLoadResult(null);
            }
        }
        else
        {
            cbActionGameDataLoadFailed();
        }
    }

    /// <summary>
    /// YES loads the first available save the same way as the list handler, and it indexes [0]
    /// without checking the count. Any other answer reports a failed load.
    /// </summary>
    private void OnSnapshotLoadDialogComplete(AndroidDialogResult res)
    {
        switch (res)
        {
            case AndroidDialogResult.YES:
                GP_SnapshotMeta availableGameSave = SA_Singleton<GooglePlaySavedGamesManager>.Instance.AvailableGameSaves[0];
                SA_Singleton<GooglePlaySavedGamesManager>.Instance.LoadSpanshotByName(availableGameSave.Title);
                break;

            default:
                cbActionGameDataLoadFailed();
                break;
        } // switch
    }

    public void ShowSavedGamesUI()
    {
		Logger.Log("gsg ShowSaveGameUI");
		int maxRows = 5;
		SA_Singleton<GooglePlaySavedGamesManager>.Instance.ShowSavedGamesUI("See My Saves", maxRows, true, true);
    }

    private void onActionGameSaveLoaded(GP_SpanshotLoadResult _result)
    {
        Logger.Log("gsg ActionGameSaveLoaded: " + _result.IsSucceeded);
        if (_result.IsSucceeded)
        {
            GP_Snapshot loadedGameSave = _result.Snapshot;
            GP_SnapshotMeta meta = loadedGameSave.meta;
            // Restores play time from the loaded meta, so later saves continue the count instead
            // of starting again from zero.
            m_TotalPlayTime = meta.TotalPlayedTime;
            cbActionGameDataLoadResult(loadedGameSave);
        }
        else
        {
            cbActionGameDataLoadFailed();
        }
    }

    private void onActionConflict(GP_SnapshotConflict _result)
    {
        Logger.Log("gsg Conflict: " + _result);
        GP_Snapshot current = _result.Snapshot;
        GP_Snapshot conflict = _result.ConflictingSnapshot;
        GP_Snapshot resolved = current;
        
        // We can just manually resolve the conflict by choosing one of two stored games here
        // Here we will simply selecting the latest one
        if (current.meta.LastModifiedTimestamp < conflict.meta.LastModifiedTimestamp)
        {
            resolved = conflict;
        }
        
        // The comparison is strict, so equal timestamps keep the current snapshot. Example:
        // current 500 and conflicting 800 resolves to the conflicting snapshot.
        _result.Resolve(resolved);
    }

}
