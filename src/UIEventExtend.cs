using System;
using UnityEngine;

namespace Z_Sprite
{
    /// <summary>
    /// Click handlers for UI objects: each click plays the normal button sound, then calls the handler.
    /// Setting a handler again replaces the previous one.
    /// </summary>
    public static class UIEventExtend
    {
        public static void SetButtonClick(this GameObject go, Action handler)
        {
            UIEventListener.Get(go).onClick = g =>
            {
                AudioManager.Instance.ButtonClick();
                handler();
            };
        }

        public static void SetButtonClick(this Transform t, Action handler)
        {
            SetButtonClick(t.gameObject, handler);
        }
    }
}
