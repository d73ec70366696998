public class GameDefine {
	
	public const int AppVersion = 257;

    public const string LeaderBoard_HighScore = "YOUR_LEADERBOARD_HIGHSCORE_ID";
	public const string LeaderBoard_ChallengeScore = "YOUR_LEADERBOARD_CHALLENGESCORE_ID";
    public const string LeaderBoard_MeteorKiller = "YOUR_LEADERBOARD_METEORKILLER_ID";

    public const float STD_SCREEN_WIDTH = 1280.0f;
    public const float STD_SCREEN_HEIGHT = 720.0f;
	public const float STD_SCREEN_RATIO = STD_SCREEN_WIDTH/STD_SCREEN_HEIGHT;

    public const float STD_SCORE_ON_SEC = 10.0f;
    
	public const float PLAYERSHIP_BOUND_RATE = 0.5f;

    public const float MAX_LEVEL_SCORE = 18000f;

	public const float EASY_LIMIT_SCORE = 800f;
	public const float EASY_START_SCORE = 500f;

    public const float CHALLENGE_MAX_LEVEL_SCORE = 18000f;
    public const int CHALLENGE_OPEN_SCORE = 3000;

	public const string CHALLENGE_NAME = "HARD";
	public const string CHALLENGE_METEOR_KILL = "METEOR KILL";

	public const string PKG_NAME = "com.bralaro.dodgegovr";
#if UNITY_ANDROID
    public const string GP_MARKET = "market://details?id=com.bralaro.dodgegovr";
#endif

    public const string TAG_PLAYER = "PLAYER";
    public const string TAG_ITEM = "ITEM";
    public const string TAG_BOMB = "BOMB";
    public const string TAG_ENERGY = "ENERGY";
    public const string TAG_BULLET = "BULLET";

    public static string GetAppVersionString()
    {
        int major = 1;
        int minor = 0;
        int revision = 1;
        string strVer = string.Format("{0}.{1}.{2}", major, minor, revision);
        return strVer;
    }

    private static long GetScoreOnSeconds(long _seconds)
    {
        long score = (long)(STD_SCORE_ON_SEC * _seconds);
        return score;
    }

    public static long GetScoreOnStdSeconds()
    {
        return GetScoreOnSeconds(5);
    }
}
