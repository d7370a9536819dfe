using UnityEngine;

/// <summary>
/// The host's part of the main-menu level: the objects the scene holds. The game's own classes do
/// the rest.
/// </summary>
public static class MainMenuScene
{
    public static void Build()
    {
        new GameObject("AudioManager").AddComponent<AudioManager>();
        new GameObject("SceneManager").AddComponent<SceneManager>();
        new GameObject("LevelLoader").AddComponent<LevelLoader>();

        var camera = new GameObject("Main Camera");
        camera.AddComponent<GFxCamera>();
        camera.AddComponent<GameManagerAdapter>();
    }
}
