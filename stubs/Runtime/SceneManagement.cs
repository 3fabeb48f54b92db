// Stand-in for the engine's scene loading: the load takes effect at the next frame and the host makes the scene's objects (the engine cannot be had here).
namespace UnityEngine.SceneManagement;

public enum LoadSceneMode { Single, Additive }

public static class SceneManager
{
    public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(sceneName, mode);

    public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
    {
        var op = new AsyncOperation();
        EngineHost.loads.Add((sceneName, mode, op));
        return op;
    }
}
