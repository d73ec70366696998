/// <summary>
/// Country codes as the device locale gives them (compared by name).
/// </summary>
public enum eCountryCode
{
    KR = 0,
}
