// Plain stand-in for Unity's Android bridge: the activity's calls are printed; no ad is shown and no reward is ever sent.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal AndroidJavaObject() { }
        /// <summary>Prints "[Android] Method(arg1, arg2)" and does nothing else.</summary>
        public void Call(string methodName, params object[] args) => Engine.Print("[Android] " + methodName + "(" + string.Join(", ", args) + ")");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
        /// <summary>A static field of the class; here always the stand-in of the activity (UnityPlayer.currentActivity).</summary>
        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject();
    }
}
