using UnityEngine;

namespace CyneVik.GameConstructor
{
	/// <summary>
	/// Instance is the one T in the scene, as with Singleton.
	/// </summary>
	public class SingletonPrefab<T> : Singleton<T> where T : MonoBehaviour
	{
	}
}
