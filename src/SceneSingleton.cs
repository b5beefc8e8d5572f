/*
 * Gives component type T one shared instance: reading Instance with none set adds T to a new empty
 * GameObject, and OnDestroy clears the reference.
 */
using UnityEngine;

public class SceneSingleton<T> : MonoBehaviour where T : Component
{
    private static T _instance;
    public static T Instance
    {
        get
        {
            if(_instance == null)
            {
                var obj = new GameObject();
                _instance = obj.AddComponent<T>();
            }
            return _instance;
        }
    }
    public virtual void OnDestroy()
    {
        _instance = null;
    }
}
