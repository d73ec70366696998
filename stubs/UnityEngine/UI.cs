// Stand-in for the Unity engine (UnityEngine.Events, UnityEngine.UI): UnityEvent, Graphic, Text, Image, Selectable, Button, Toggle.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> m_listeners = new List<Delegate>();

        // Copy for an instantiated object: listeners on objects of the cloned hierarchy move to the clones,
        // as Unity's persistent listeners do.
        internal UnityEventBase CloneFor(Dictionary<Object, Object> map)
        {
            // Listeners added with AddListener are carried over and rebound here, unlike Unity,
            // where only serialized persistent listeners reach the clone and runtime listeners
            // added with AddListener are not copied.
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (Delegate d in m_listeners)
            {
                Object target = d.Target as Object;
                Object mapped;
                if ((object)target != null && map.TryGetValue(target, out mapped))
                {
                    copy.m_listeners.Add(Delegate.CreateDelegate(d.GetType(), mapped, d.Method));
                }
                else
                {
                    copy.m_listeners.Add(d);
                }
            }
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { m_listeners.Add(call); }

        public void Invoke()
        {
            foreach (Delegate d in m_listeners.ToArray())
            {
                ((UnityAction)d)();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { m_listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in m_listeners.ToArray())
            {
                ((UnityAction<T0>)d)(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        string m_text = "";

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value ?? ""; }
        }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor;
        public Color pressedColor;

        public static ColorBlock defaultColorBlock
        {
            get
            {
                ColorBlock c;
                c.normalColor = new Color(1f, 1f, 1f, 1f);
                c.pressedColor = new Color(0.784313738f, 0.784313738f, 0.784313738f, 1f);
                return c;
            }
        }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public ColorBlock colors = ColorBlock.defaultColorBlock;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        /// <summary>
        /// There is no pointer or submit handling here, unlike Unity's Button, which invokes
        /// onClick itself when clicked while interactable; in this stub onClick fires only when
        /// other code invokes it.
        /// </summary>
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        bool m_isOn;

        public ToggleEvent onValueChanged = new ToggleEvent();

        // Setting a different value raises onValueChanged.
        public bool isOn
        {
            get { return m_isOn; }
            set
            {
                if (m_isOn == value)
                {
                    return;
                }
                m_isOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
