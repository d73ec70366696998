// Stand-in for the Android native plugin (Play Games services): the result types of its calls.
public enum GP_GamesStatusCodes
{
    STATUS_OK,
    STATUS_ACHIEVEMENT_UNKNOWN,
    STATUS_SNAPSHOT_NOT_FOUND,
    STATUS_SNAPSHOT_CONFLICT
}

public class GooglePlayResult
{
    GP_GamesStatusCodes m_response;

    public GooglePlayResult(GP_GamesStatusCodes response)
    {
        m_response = response;
    }

    public GP_GamesStatusCodes response
    {
        get { return m_response; }
    }

    public string Message
    {
        get { return m_response.ToString(); }
    }

    public bool IsSucceeded
    {
        get { return m_response == GP_GamesStatusCodes.STATUS_OK; }
    }
}

public class GP_LeaderboardResult : GooglePlayResult
{
    public readonly GPLeaderBoard Leaderboard;

    public GP_LeaderboardResult(GP_GamesStatusCodes response, GPLeaderBoard leaderboard) : base(response)
    {
        Leaderboard = leaderboard;
    }
}

public class GP_AchievementResult : GooglePlayResult
{
    public readonly string achievementId;

    public GP_AchievementResult(GP_GamesStatusCodes response, string achievementId) : base(response)
    {
        this.achievementId = achievementId;
    }
}

public class GP_SpanshotLoadResult : GooglePlayResult
{
    public readonly GP_Snapshot Snapshot;

    public GP_SpanshotLoadResult(GP_GamesStatusCodes response, GP_Snapshot snapshot) : base(response)
    {
        Snapshot = snapshot;
    }
}

public class GooglePlayGiftRequestResult
{
    public GP_GamesStatusCodes code;
}
