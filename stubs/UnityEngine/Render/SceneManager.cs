// Stand-in of UnityEngine.SceneManagement: src only names the namespace; levels load through Application.LoadLevel.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
