// Stand-in for the game engine's UI components (UnityEngine.UI) and its scene namespace
// (UnityEngine.SceneManagement, imported by two scripts and not called): nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class Image : Behaviour
    {
        /// <summary>
        /// The object's transform, made as a RectTransform.
        /// </summary>
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
