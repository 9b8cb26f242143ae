// Stand-in for Unity (UnityEngine.SceneManagement): not the engine, a plain replacement that lets the game's scripts build and run.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Application.LoadLevelAsync(sceneName); }
    }
}
