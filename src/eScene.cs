/// <summary>
/// Each member's name is its scene's name; Max stands for no known scene.
/// </summary>
public enum eScene
{
    SceneLogin = 0,
    SceneLobby,
    SceneGame,
    SceneResult,
    Max,
}
