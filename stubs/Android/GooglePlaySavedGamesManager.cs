// Stand-in for the Android native plugin (Play Games saved games): snapshots kept in memory; the
// saved-games UI's new-save button is pressed only by a test's own call.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GP_SnapshotMeta
{
    public string Title;
    public long LastModifiedTimestamp;  // milliseconds since the Unix epoch
    public long TotalPlayedTime;
}

public class GP_Snapshot
{
    public GP_SnapshotMeta meta;
    public byte[] bytes;
}

public class GP_SnapshotConflict
{
    public readonly GP_Snapshot Snapshot;
    public readonly GP_Snapshot ConflictingSnapshot;
    internal GP_Snapshot m_resolved;

    public GP_SnapshotConflict(GP_Snapshot snapshot, GP_Snapshot conflictingSnapshot)
    {
        Snapshot = snapshot;
        ConflictingSnapshot = conflictingSnapshot;
    }

    public void Resolve(GP_Snapshot snapshot)
    {
        m_resolved = snapshot;
    }
}

public class GooglePlaySavedGamesManager : SA_Singleton<GooglePlaySavedGamesManager>
{
    public static event Action ActionNewGameSaveRequest;
    public static event Action<GP_SnapshotConflict> ActionConflict;
    public static event Action<GP_SpanshotLoadResult> ActionGameSaveResult;
    public static event Action<GP_SpanshotLoadResult> ActionGameSaveLoaded;
    public static event Action<GooglePlayResult> ActionAvailableGameSavesLoaded;

    public readonly List<GP_SnapshotMeta> AvailableGameSaves = new List<GP_SnapshotMeta>();

    List<GP_Snapshot> m_snapshots = new List<GP_Snapshot>();
    long m_lastTimestamp;
    bool m_isAddButtonShown;

    // A save under a title already stored is a conflict: ActionConflict gets the stored snapshot as
    // Snapshot and the new one as ConflictingSnapshot, and the one passed to Resolve is kept; left
    // unresolved, the stored one stays and the save reports STATUS_SNAPSHOT_CONFLICT.
    public void CreateNewSnapshot(string name, string description, Texture2D coverImage, byte[] data, long playedTime)
    {
        // Timestamps strictly increase, so a later save is always the newer one.
        m_lastTimestamp = Math.Max(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), m_lastTimestamp + 1);
        GP_Snapshot snapshot = new GP_Snapshot();
        snapshot.meta = new GP_SnapshotMeta();
        snapshot.meta.Title = name;
        snapshot.meta.LastModifiedTimestamp = m_lastTimestamp;
        snapshot.meta.TotalPlayedTime = playedTime;
        snapshot.bytes = data;

        GP_GamesStatusCodes code = GP_GamesStatusCodes.STATUS_OK;
        int index = m_snapshots.FindIndex(s => s.meta.Title == name);
        if (index < 0)
        {
            m_snapshots.Add(snapshot);
        }
        else
        {
            GP_SnapshotConflict conflict = new GP_SnapshotConflict(m_snapshots[index], snapshot);
            if (ActionConflict != null)
                ActionConflict(conflict);
            if (conflict.m_resolved != null)
                m_snapshots[index] = conflict.m_resolved;
            else
                code = GP_GamesStatusCodes.STATUS_SNAPSHOT_CONFLICT;
            snapshot = m_snapshots[index];
        }
        if (ActionGameSaveResult != null)
            ActionGameSaveResult(new GP_SpanshotLoadResult(code, snapshot));
    }

    // Newest first.
    public void LoadAvailableSavedGames()
    {
        AvailableGameSaves.Clear();
        foreach (GP_Snapshot snapshot in m_snapshots)
            AvailableGameSaves.Add(snapshot.meta);
        AvailableGameSaves.Sort((a, b) => b.LastModifiedTimestamp.CompareTo(a.LastModifiedTimestamp));
        if (ActionAvailableGameSavesLoaded != null)
            ActionAvailableGameSavesLoaded(new GooglePlayResult(GP_GamesStatusCodes.STATUS_OK));
    }

    public void LoadSpanshotByName(string name)
    {
        GP_Snapshot snapshot = m_snapshots.Find(s => s.meta.Title == name);
        GP_GamesStatusCodes code = snapshot != null ? GP_GamesStatusCodes.STATUS_OK : GP_GamesStatusCodes.STATUS_SNAPSHOT_NOT_FOUND;
        if (ActionGameSaveLoaded != null)
            ActionGameSaveLoaded(new GP_SpanshotLoadResult(code, snapshot));
    }

    public void ShowSavedGamesUI(string title, int maxNumberOfSavedGamesToShow, bool allowAddButton, bool allowDelete)
    {
        Debug.Log("saved games ui");
        m_isAddButtonShown = allowAddButton;
    }

    // Tests only (never called by the game or the example): the user presses the new-save button
    // of the saved-games UI shown.
    public void PressNewSaveButton()
    {
        if (m_isAddButtonShown && ActionNewGameSaveRequest != null)
            ActionNewGameSaveRequest();
    }
}
