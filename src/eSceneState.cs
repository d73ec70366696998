/// <summary>
/// States of the game scene (SceneGame).
/// </summary>
public enum eSceneState
{
    Init = 0,
    Tutorial,
    Ready,
    ReadyCount,
    Play,
    AskContinue,
    Pause,
}
