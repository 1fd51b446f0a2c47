// Stand-in for the Unity engine's scene manager. Scenes are not files here: the start registers
// each scene's name and the code that builds its objects with Engine.AddScene, in build order.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>
    /// A load completes at the end of the frame.
    /// </summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(Engine.scenes.FindIndex(s => s.name == sceneName));
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return Engine.LoadScene(sceneBuildIndex);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.scenes[Engine.activeScene].name };
        }
    }
}
