// Stand-in for the engine's UI components, UI events and event system (clicks and typing come from the host).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        internal int Count => listeners.Count;
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() { foreach (var l in listeners.ToList()) l(); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Behaviour { public string text = ""; }
    public class Image : Behaviour { public Sprite sprite; }
    public class Slider : Behaviour { public float value; }
    public class ScrollRect : Behaviour { public Vector2 normalizedPosition; }

    public class GridLayoutGroup : Behaviour
    {
        public RectOffset padding = new RectOffset(0, 0, 0, 0);
        public Vector2 cellSize, spacing;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
        // The name the click listener was added under (the host clicks by this name).
        public string listenerName { get; internal set; }
        internal bool Clickable => interactable && enabled && gameObject.activeInHierarchy && onClick.Count > 0;
    }

    public class InputField : Behaviour
    {
        string value = "";
        public string text
        {
            get => value;
            // Unlike Unity's InputField, which writes to its assigned text component, this setter
            // shows the value in the first Text found depth-first among the children.
            set
            {
                this.value = value;
                var label = FirstText(transform);
                if (label != null) label.text = value;
            }
        }

        static Text FirstText(Transform t)
        {
            foreach (var child in t.children)
            {
                var found = child.GetComponent<Text>() ?? FirstText(child);
                if (found != null) return found;
            }
            return null;
        }
    }
}

namespace UnityEngine.EventSystems
{
    using UnityEngine.UI;

    public static class EventSystem
    {
        // Buttons clicked by listener name: those of the topmost open window come first.
        public static bool Click(string name, int index = 0)
        {
            var windows = global::UIManager.OpenWindows;
            int Rank(Button b)
            {
                for (var t = b.transform; t != null; t = t.parent)
                {
                    var w = t.GetComponent<global::UIWindowBase>();
                    if (w != null) return windows.Count - windows.IndexOf(w);
                }
                return int.MaxValue;
            }
            // Unity's EventSystem has no such call; here buttons are ordered by their window's
            // place in UIManager.OpenWindows, later entries first and buttons outside any window
            // last.
            var found = Object.FindObjectsOfType<Button>().Where(b => b.listenerName == name && b.Clickable)
                .OrderBy(Rank).ElementAtOrDefault(index);
            if (found == null) return false;
            found.onClick.Invoke();
            return true;
        }

        public static bool Type(string name, string text)
        {
            var field = Object.FindObjectsOfType<InputField>().FirstOrDefault(f => f.name == name && f.enabled);
            if (field == null) return false;
            field.text = text;
            return true;
        }
    }
}
