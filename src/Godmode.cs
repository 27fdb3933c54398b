using UnityEngine;

namespace CyneVik.Utils
{
	public static class Godmode
	{
		/// <summary>
		/// Developer cheats are on in a development build only.
		/// </summary>
		public static bool AmIGod()
		{
			return Debug.isDebugBuild;
		}
	}
}
