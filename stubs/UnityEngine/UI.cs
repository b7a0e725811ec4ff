// Stands in for Unity UI (uGUI): events, EventSystem and the UI components; plain values, no layout or drawing.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        void OnEnable() => current = this;
        void OnDisable() { if (current == this) current = null; }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour { public Color color = Color.white; }
    public class MaskableGraphic : Graphic { }
    public class Text : MaskableGraphic { public string text = ""; }
    public class Image : MaskableGraphic { public Sprite sprite; public float fillAmount = 1f; }

    [Serializable]
    public struct ColorBlock { public Color disabledColor; }

    public class Selectable : UIBehaviour { public bool interactable = true; public ColorBlock colors; }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    /// <summary>
    /// value is a bare field. Unlike Unity's Slider, nothing clamps it between minValue and
    /// maxValue or raises onValueChanged.
    /// </summary>
    public class Slider : Selectable { public float value; }

    [Serializable]
    public class RectOffset { public int left, right, top, bottom; }

    public class LayoutGroup : UIBehaviour { public RectOffset padding = new RectOffset(); }
    public class GridLayoutGroup : LayoutGroup { public Vector2 spacing; }
}
