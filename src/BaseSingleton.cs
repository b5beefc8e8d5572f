/*
 * Gives T a lazily created shared instance: the first Instance read adds T to a new GameObject
 * that survives scene loads.
 */
using UnityEngine;

public class BaseSingleton<T> : MonoBehaviour where T : Component
{
    private static T _instance;
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject _gameObject = new GameObject();
                _instance = _gameObject.AddComponent<T>();
                DontDestroyOnLoad(_gameObject);
            }
            return _instance;
        }
    }
}
