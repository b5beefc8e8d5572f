// Plain stand-in for Unity's inspector attributes, SystemLanguage, FontStyle and TrailRenderer.
using System;

namespace UnityEngine
{
    public class HeaderAttribute : Attribute
    {
        public int order;
        public HeaderAttribute(string header) { }
    }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    public class HideInInspector : Attribute { }

    public enum SystemLanguage { English, Chinese, ChineseSimplified, ChineseTraditional }
    public enum FontStyle { Normal }

    /// <summary>The ball's trail; nothing is drawn.</summary>
    public class TrailRenderer : Component
    {
        public bool enabled = true;
    }
}
