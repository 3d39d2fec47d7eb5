using UnityEngine;

/// <summary>
/// Keeps its object (and the object's children) alive across level loads.
/// </summary>
public class DontDestroyOnLoad : MonoBehaviour
{
	void Awake()
	{
		Object.DontDestroyOnLoad(gameObject);
	}
}
