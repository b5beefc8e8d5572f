/*
 * Keeps its GameObject alive across scene loads from the moment it wakes.
 */
using UnityEngine;

public class Dontdestroy : MonoBehaviour {

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}
