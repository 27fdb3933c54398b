using UnityEngine;

/// <summary>
/// Instance is the one T in the scene, found on first use and found again once that object is
/// destroyed.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<T>();
			return instance;
		}
	}
}
