/// <summary>
/// In-app product ids; the member name is the store SKU.
/// </summary>
public enum eInAppId
{
    no_ad = 0,
}
