namespace UnityEngine.ZUI
{
    /// <summary>
    /// The toggle the player picker uses; a plain UI Toggle.
    /// </summary>
    public class ZToggle : UnityEngine.UI.Toggle
    {
    }
}
