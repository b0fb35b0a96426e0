// Stand-in for Unity's UI, EventSystems and SceneManagement modules: the members the game's scripts use.
using System;
using System.Reflection;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        /// <summary>
        /// This is a plain field with no clamping to a range and no change event, unlike Unity's
        /// Slider.value.
        /// </summary>
        public float value;
    }

    /// <summary>A button whose onClick names "Component.Method": that public method of the component found on the object or its parents.</summary>
    public class Button : Behaviour, EventSystems.IPointerClickHandler
    {
        public string onClick;

        public void OnPointerClick(EventSystems.PointerEventData eventData)
        {
            if (string.IsNullOrEmpty(onClick)) return;
            string[] target = onClick.Split('.');
            for (Transform t = transform; t != null; t = t.parent)
                foreach (Component c in t.gameObject.components)
                    if (c.GetType().Name == target[0])
                    {
                        c.GetType().GetMethod(target[1], BindingFlags.Instance | BindingFlags.Public).Invoke(c, null);
                        return;
                    }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 delta;
    }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }

    public class EventTrigger : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// The body is empty, so registered triggers never run. Unity's EventTrigger invokes its
        /// pointer-click entries.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct LoadSceneParameters
    {
        public LoadSceneMode loadSceneMode;
        public LoadSceneParameters(LoadSceneMode mode) { loadSceneMode = mode; }
    }

    /// <summary>The background scenes are art and are not rebuilt: loading only reports progress.</summary>
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneParameters parameters)
        {
            Debug.Log("(scene) load " + sceneBuildIndex);
            return new AsyncOperation();
        }

        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
        {
            Debug.Log("(scene) unload " + sceneBuildIndex);
            return new AsyncOperation();
        }
    }
}
