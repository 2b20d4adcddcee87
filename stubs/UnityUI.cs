/*
 * Stand-in for the Unity engine, written from the scripts' calls: UI components, UnityEvents,
 * pointer interfaces and scene loading. The host sets SceneManager.sceneBuilder, which builds a
 * scene's objects when a script loads it.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    /// <summary>
    /// Derives straight from Behaviour here, while Unity's Image derives from MaskableGraphic, a
    /// MonoBehaviour.
    /// </summary>
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;
        public bool preserveAspect;
        public bool raycastTarget = true;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class ScrollRect : Behaviour
    {
        public Vector2 normalizedPosition;
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Empty in this stub; Unity's PointerEventData is built from an EventSystem and carries the
    /// pointer's position, delta and button.
    /// </summary>
    public class PointerEventData { }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement
{
    using UnityEngine.Events;

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        static Scene active;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        /// <summary>Set by the host: builds the named scene's objects.</summary>
        public static Action<string> sceneBuilder = name => { };

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { Engine.sceneToLoad = sceneName; }
        public static Scene GetActiveScene() { return active; }

        internal static void Build(string sceneName)
        {
            active = new Scene { name = sceneName };
            sceneBuilder(sceneName);
        }

        internal static void RaiseLoaded()
        {
            if (sceneLoaded != null) Engine.Run(() => sceneLoaded(active, LoadSceneMode.Single));
        }

        internal static void Reset()
        {
            sceneLoaded = null;
            active = new Scene { name = "" };
        }
    }
}
