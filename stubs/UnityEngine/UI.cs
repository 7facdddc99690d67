// Stand-in for the Unity engine: UnityEngine.UI (Image, Text, Button, InputField), UnityEvent and TextAnchor.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Only two of Unity's nine anchors exist here.
    /// </summary>
    public enum TextAnchor { UpperLeft, MiddleCenter }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    // Listeners added while a scene or asset is built are persistent (as set in an editor):
    // Instantiate copies them and RemoveAllListeners keeps them.
    public class UnityEvent
    {
        readonly List<KeyValuePair<UnityAction, bool>> _calls = new List<KeyValuePair<UnityAction, bool>>();

        public void AddListener(UnityAction call) { _calls.Add(new KeyValuePair<UnityAction, bool>(call, Engine.Building)); }
        public void RemoveAllListeners() { _calls.RemoveAll(c => !c.Value); }
        public void Invoke() { foreach (var c in _calls.ToArray()) c.Key(); }

        internal UnityEvent CloneFor(Dictionary<Object, Object> map)
        {
            var e = (UnityEvent)Activator.CreateInstance(GetType());
            foreach (var c in _calls)
            {
                if (!c.Value) continue;
                UnityAction a = c.Key;
                Object copy;
                if (a.Target is Object t && map.TryGetValue(t, out copy)) a = (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), copy, a.Method);
                e._calls.Add(new KeyValuePair<UnityAction, bool>(a, true));
            }
            return e;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        public void SetNativeSize()
        {
            if (sprite != null) ((RectTransform)transform).sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
        public TextAnchor alignment;
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        public bool interactable = true;
        [SerializeField] ButtonClickedEvent _onClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return _onClick; } }
    }

    public class InputField : MonoBehaviour
    {
        public Text textComponent;
        [SerializeField] string _text = "";
        public string text { get { return _text; } set { _text = value; if (textComponent) textComponent.text = value; } }
    }
}
