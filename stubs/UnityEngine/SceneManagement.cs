// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Loads at the end of the frame, with the builder the host registered under the name.
        public static void LoadScene(string sceneName)
        {
            StandIn.Host.RequestScene(sceneName);
        }
    }
}
