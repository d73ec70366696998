// Stand-in for the Android native plugin (Play Games services): the local player account, leaderboards and achievements, kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GPBoardTimeSpan
{
    ALL_TIME
}

public enum GPCollectionType
{
    GLOBAL
}

public enum GPAchievementType
{
    TYPE_STANDARD,
    TYPE_INCREMENTAL
}

public enum GPAchievementState
{
    STATE_REVEALED,
    STATE_UNLOCKED
}

public class GooglePlayerTemplate
{
    public readonly string playerId;

    public GooglePlayerTemplate(string playerId)
    {
        this.playerId = playerId;
    }
}

public class GPScore
{
    public readonly long LongScore;
    public readonly string PlayerId;
    public readonly string LeaderboardId;

    public GPScore(long score, string playerId, string leaderboardId)
    {
        LongScore = score;
        PlayerId = playerId;
        LeaderboardId = leaderboardId;
    }
}

public class GPLeaderBoard
{
    public readonly string Id;
    public readonly string Name;
    internal GPScore m_playerScore;

    public GPLeaderBoard(string id, GPScore playerScore)
    {
        Id = id;
        // The name here is just the id; a board loaded from Google Play carries the display name
        // given to it there.
        Name = id;
        m_playerScore = playerScore;
    }

    // One score per board: the player's best, whatever the span and collection.
    public GPScore GetCurrentPlayerScore(GPBoardTimeSpan timeSpan, GPCollectionType collection)
    {
        return m_playerScore;
    }
}

public class GPAchievement
{
    public readonly string Id;
    public readonly GPAchievementType Type;
    public readonly int TotalSteps;
    public GPAchievementState State = GPAchievementState.STATE_REVEALED;
    public int CurrentSteps;

    public GPAchievement(string id, string name, GPAchievementType type, int totalSteps)
    {
        Id = id;
        Type = type;
        TotalSteps = totalSteps;
    }
}

public class GPGameRequest
{
    public string playload;
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
    public static event Action<GP_LeaderboardResult> ActionScoreSubmited;
    public static event Action<GP_LeaderboardResult> ActionScoresListLoaded;
    public static event Action<GooglePlayResult> ActionLeaderboardsLoaded;
    public static event Action<GooglePlayGiftRequestResult> ActionSendGiftResultReceived;
    public static event Action<List<GPGameRequest>> ActionPendingGameRequestsDetected;
    public static event Action<List<GPGameRequest>> ActionGameRequestsAccepted;
    public static event Action<string> ActionOAuthTokenLoaded;
    public static event Action<List<string>> ActionAvailableDeviceAccountsLoaded;
    public static event Action<GooglePlayResult> ActionAchievementsLoaded;
    public static event Action<GP_AchievementResult> ActionAchievementUpdated;

    // The local player account is the machine's user; no auth token is ever loaded.
    public readonly string currentAccount = Environment.UserName;
    public readonly GooglePlayerTemplate player = new GooglePlayerTemplate(Environment.UserName);
    public readonly string loadedAuthToken = string.Empty;

    public readonly List<GPLeaderBoard> LeaderBoards = new List<GPLeaderBoard>();
    public readonly List<GPAchievement> Achievements = new List<GPAchievement>();

    // Keeps the best score submitted per leaderboard.
    public void SubmitScoreById(string leaderboardId, long score)
    {
        GPLeaderBoard board = LeaderBoards.Find(b => b.Id == leaderboardId);
        if (board == null)
        {
            board = new GPLeaderBoard(leaderboardId, new GPScore(score, player.playerId, leaderboardId));
            LeaderBoards.Add(board);
        }
        else if (score > board.m_playerScore.LongScore)
        {
            board.m_playerScore = new GPScore(score, player.playerId, leaderboardId);
        }
        if (ActionScoreSubmited != null)
            ActionScoreSubmited(new GP_LeaderboardResult(GP_GamesStatusCodes.STATUS_OK, board));
    }

    public void LoadLeaderBoards()
    {
        // Nothing is fetched. LeaderBoards holds only the boards that SubmitScoreById made in this
        // run, and the OK result is raised before the call returns.
        if (ActionLeaderboardsLoaded != null)
            ActionLeaderboardsLoaded(new GooglePlayResult(GP_GamesStatusCodes.STATUS_OK));
    }

    public void ShowLeaderBoardsUI()
    {
        // This only logs: no leaderboard screen opens and no event follows.
        Debug.Log("leaderboard ui");
    }

    public void ShowRequestsAccepDialog()
    {
        Debug.Log("requests ui");
    }

    // Host and tests only: the game's achievements exist on the Play console, not in the game.
    public void AddAchievement(string id, string name, GPAchievementType type, int totalSteps)
    {
        Achievements.Add(new GPAchievement(id, name, type, totalSteps));
    }

    public GPAchievement GetAchievement(string id)
    {
        return Achievements.Find(a => a.Id == id);
    }

    public void LoadAchievements()
    {
        // Nothing is fetched; Achievements holds only what AddAchievement put in.
        if (ActionAchievementsLoaded != null)
            ActionAchievementsLoaded(new GooglePlayResult(GP_GamesStatusCodes.STATUS_OK));
    }

    public void UnlockAchievementById(string id)
    {
        GPAchievement achievement = GetAchievement(id);
        if (achievement != null)
            achievement.State = GPAchievementState.STATE_UNLOCKED;
        RaiseAchievementUpdated(id, achievement);
    }

    public void IncrementAchievement(string id, int steps)
    {
        GPAchievement achievement = GetAchievement(id);
        if (achievement != null)
        {
            achievement.CurrentSteps = Math.Min(achievement.CurrentSteps + steps, achievement.TotalSteps);
            if (achievement.CurrentSteps >= achievement.TotalSteps)
                achievement.State = GPAchievementState.STATE_UNLOCKED;
        }
        RaiseAchievementUpdated(id, achievement);
    }

    void RaiseAchievementUpdated(string id, GPAchievement achievement)
    {
        GP_GamesStatusCodes code = achievement != null ? GP_GamesStatusCodes.STATUS_OK : GP_GamesStatusCodes.STATUS_ACHIEVEMENT_UNKNOWN;
        if (ActionAchievementUpdated != null)
            ActionAchievementUpdated(new GP_AchievementResult(code, id));
    }

    public void ResetAchievement(string id)
    {
        GPAchievement achievement = GetAchievement(id);
        if (achievement != null)
        {
            achievement.State = GPAchievementState.STATE_REVEALED;
            achievement.CurrentSteps = 0;
        }
    }

    public void ResetAllAchievements()
    {
        foreach (GPAchievement achievement in Achievements)
            ResetAchievement(achievement.Id);
    }

    public void ShowAchievementsUI()
    {
        Debug.Log("achievements ui");
    }
}
