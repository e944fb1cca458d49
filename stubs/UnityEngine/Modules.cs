// A stand-in for Unity's UI, event system, scene manager and ads packages: the parts Mr Jumps calls, kept as plain values.
using System;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = new Color(1, 1, 1);
    }

    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1);
        public Material material;
    }

    public class Slider : Behaviour
    {
        public float value, maxValue = 1;
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
        public Vector2 velocity;
    }

    public class GridLayoutGroup : Behaviour
    {
        public Vector2 cellSize;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 delta;
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }
        public int pixelDragThreshold = 10;
        void OnEnable() { current = this; }

        // No pointer reaches the screen space overlay here.
        public bool IsPointerOverGameObject() => false;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        // Takes effect at the end of the frame, as in Unity.
        public static void LoadScene(string name) { Engine.pendingScene = name; }
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
        internal static void RaiseLoaded(Scene scene) { sceneLoaded?.Invoke(scene, LoadSceneMode.Single); }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    // No ad network here: once initialized, every ad is ready and is reported as watched to the end.
    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }
        public static bool isSupported => isInitialized;
        public static void Initialize(string gameId, bool testMode) { isInitialized = true; }
        public static bool IsReady() => isInitialized;

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("ad: " + placementId);
            options.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
