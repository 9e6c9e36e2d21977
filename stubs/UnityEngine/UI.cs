// A stand-in for the Unity engine's UI and scene manager: only the members that the game's scripts call.
namespace UnityEngine.UI {
    public class Text : Component {
        public string text;
    }

    public class Image : Component {
        public Color color;
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        // The scene comes in at the end of the frame.
        public static void LoadScene(string sceneName) => Engine.NextScene = sceneName;
    }
}
