using UnityEngine;
using CyneVik.GameConstructor;

public class OneSignalInit : MonoBehaviour
{
	private void Start()
	{
		// Initialization reads the app id from the GameConstructor singleton, so that instance
		// must exist before this Start runs; the tag below is sent after init completes its chain.
		OneSignal.StartInit(SingletonPrefab<GameConstructor>.Instance.oneSignalAppId, null)
			.HandleNotificationOpened(HandleNotificationOpened)
			.EndInit();
		OneSignal.SendTag("bundleId", Application.identifier);
	}

	public static void HandleNotificationOpened(OSNotificationOpenedResult result)
	{
		var payload = result.notification.payload;

		// Null is checked before the key lookup; notifications without a "reward" entry are
		// ignored, otherwise the raw value goes to every OnPushReward method on that GameObject's
		// components.
		if (payload.additionalData != null && payload.additionalData.ContainsKey("reward"))
			SingletonPrefab<GameConstructor>.Instance.gameObject.SendMessage("OnPushReward", payload.additionalData["reward"]);
	}
}
