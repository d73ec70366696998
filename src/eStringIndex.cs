/// <summary>
/// Line numbers in the language files (Resources/lang/str_*.txt), which all keep this order.
/// </summary>
public enum eStringIndex
{
    Start = 0,
    Options,
    Ranking,
    HardMode,
    Music,
    Sound,
    Vibration,
    Fps,
    Tutorial,
    Language,
    AppVersion,
    DataVersion,
    BestScore,
    TotalPoints,
    Score,
    Points,
    UpgradePoints,
    Acceleration,
    Speed,
    Hp,
    PlayAgain,
    Close,
    Yes,
    No,
    Ok,
    Pause,
}
