// Plain stand-in for the Unity engine's UI, scenes and events: only the members the game's scripts
// call. Nothing is drawn; the host reads the texts.
using System.Linq;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        // The load is done at the start of the next frame.
        public static void LoadScene(string sceneName) =>
            EnginePlayer.pending = EnginePlayer.scenes.FindIndex(s => string.Equals(s.name, sceneName, System.StringComparison.OrdinalIgnoreCase));
        public static void LoadScene(int sceneBuildIndex) => EnginePlayer.pending = sceneBuildIndex;
        public static Scene GetActiveScene() => EnginePlayer.active;
    }
}
