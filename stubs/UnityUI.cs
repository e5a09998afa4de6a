// Stand-in for Unity's UI (namespaces UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events):
// UI components as holders of their values; no rendering and no pointer input.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (var c in calls.ToList()) c(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();
        public bool IsPointerOverGameObject(int pointerId = -1) => false;
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour { public Color color = Color.white; }
    public class Text : Graphic { public string text = ""; public Font font; }
    public class Image : Graphic { public Sprite sprite; }
    public class Button : Behaviour { public UnityEvent onClick = new UnityEvent(); }
    public class InputField : Behaviour
    {
        string _text = "";
        public Text textComponent; // shows what is typed, as in Unity
        public string text { get => _text; set { _text = value ?? ""; if (textComponent) textComponent.text = _text; } }
    }
    public class Toggle : Behaviour
    {
        bool _isOn;
        public ToggleGroup group; // as in Unity: turning this toggle on turns the others of its group off
        public bool isOn
        {
            get => _isOn;
            set
            {
                _isOn = value;
                if (value && group) foreach (var t in group.GetComponentsInChildren<Toggle>(true)) if (t != this && t.group == group) t._isOn = false;
            }
        }
    }
    public class ToggleGroup : Behaviour
    {
        // The toggles under the group that are on.
        public IEnumerable<Toggle> ActiveToggles() => GetComponentsInChildren<Toggle>(true).Where(t => t.isOn && t.gameObject.activeInHierarchy);
    }
    public class Slider : Behaviour
    {
        float _value;
        public float minValue, maxValue = 1;
        public float value { get => _value; set => _value = Math.Clamp(value, minValue, Math.Max(minValue, maxValue)); }
    }
}
