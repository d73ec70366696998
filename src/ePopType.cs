/// <summary>
/// Popup kinds: None is 0, then Verify is 1 and QuestionQuit is 2.
/// </summary>
public enum ePopType
{
    None = 0,
    Verify,
    QuestionQuit,
}
