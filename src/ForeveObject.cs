/*
 * Keeps this GameObject alive across scene loads, starting from Start.
 */
using UnityEngine;

/// <summary>
/// 切换场景时保留本gameobject
/// </summary>
public class ForeveObject : MonoBehaviour
{
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }
}
