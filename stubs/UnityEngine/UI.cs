// Plain stand-in for Unity's uGUI (Graphic, Image, Text, Toggle, ToggleGroup, Slider, CanvasGroup), UnityEvent and the pointer click interface. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        // A listener that throws is reported; the others still run.
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> l in listeners.ToArray())
            {
                try { l(arg0); }
                catch (Exception e) { Engine.Report(e); }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
        float fadeFrom, fadeTo, fadeTime, fadeLength = -1f;
        bool fadeUnscaled;

        // Moves color.a to alpha over duration (Unity fades the renderer's alpha; here it is color.a).
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fadeFrom = color.a;
            fadeTo = alpha;
            fadeTime = 0f;
            fadeLength = duration;
            fadeUnscaled = ignoreTimeScale;
        }

        protected internal override void EngineTick(float dt, float unscaledDt)
        {
            if (fadeLength < 0f) return;
            fadeTime += fadeUnscaled ? unscaledDt : dt;
            float k = fadeLength <= 0f ? 1f : Math.Min(1f, fadeTime / fadeLength);
            color.a = fadeFrom + (fadeTo - fadeFrom) * k;
            if (k >= 1f) fadeLength = -1f;
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        // Placeholder sprites have no pixel size, so the rect keeps its size.
        public void SetNativeSize() { }
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
        public FontStyle fontStyle;
    }

    public class Toggle : Behaviour, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        bool isOnField;
        ToggleGroup groupField;

        public ToggleGroup group
        {
            get => groupField;
            set
            {
                groupField?.toggles.Remove(this);
                groupField = value;
                value?.toggles.Add(this);
            }
        }

        // Turning one on turns the rest of its group off; the group (switch-off not allowed) keeps its last one on.
        public bool isOn
        {
            get => isOnField;
            set
            {
                if (isOnField == value) return;
                if (!value && groupField != null && !groupField.toggles.Exists(t => t != this && t.isOnField)) return;
                isOnField = value;
                if (value && groupField != null)
                    foreach (Toggle t in groupField.toggles.ToArray())
                        if (t != this) t.isOn = false;
                onValueChanged.Invoke(value);
            }
        }

        // A tap switches the toggle.
        public void OnPointerClick(PointerEventData eventData) => isOn = !isOn;
    }

    public class ToggleGroup : Behaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();
    }

    public class Slider : Behaviour
    {
        public class SliderEvent : UnityEvent<float> { }

        public SliderEvent onValueChanged = new SliderEvent();
        float valueField;

        public float value
        {
            get => valueField;
            set
            {
                value = Mathf.Clamp(value, 0f, 1f);
                if (valueField == value) return;
                valueField = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
