/// <summary>
/// Game modes: Normal is 0, and Hard, with no explicit number, follows as 1.
/// </summary>
public enum eGameMode
{
    Normal = 0,
    Hard,
}
