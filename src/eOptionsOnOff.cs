/// <summary>
/// An option's state, with Off stored as 0 and On as 1.
/// </summary>
public enum eOptionsOnOff
{
    Off = 0,
    On = 1,
}
