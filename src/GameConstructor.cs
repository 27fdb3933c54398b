using System;

namespace CyneVik.GameConstructor
{
	public class GameConstructor : SingletonPrefab<GameConstructor>
	{
		public string oneSignalAppId;
		public int coins;

		/// <summary>
		/// Sent by OneSignalInit for an opened notification whose data holds a reward.
		/// </summary>
		public void OnPushReward(object reward)
		{
			coins += Convert.ToInt32(reward);
		}
	}
}
