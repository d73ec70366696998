/// <summary>
/// Game languages; LangManager saves the int value, so the order must be kept.
/// </summary>
public enum eLANGCODE
{
    EN = 0,
    KO,
    JP,
    CN,
    TW,
    RU,
    SP,
    FR,
    TR,
    DE,
    ID,
}
