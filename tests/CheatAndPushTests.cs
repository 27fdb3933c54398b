using System.Collections.Generic;
using CyneVik.GameConstructor;
using UnityEngine;
using Xunit;

public class CheatAndPushTests
{
	/// <summary>
	/// Engine.Frame clears keysUp at its end, so each press lasts exactly one frame.
	/// </summary>
	static void Press(KeyCode key)
	{
		Input.keysUp.Add(key);
		Engine.Frame();
	}

	[Fact]
	public void CheatKeysUnlockShortenTheTimerAndFinishInADevelopmentBuild()
	{
		ExampleScene.BuildLevel();
		Debug.isDebugBuild = true;
		GameplayManager manager = GameplayManager.Instance;
		Press(KeyCode.U);
		Assert.Equal(LevelManager.Instance.levelCount, LevelManager.Instance.unlockedLevels);
		float time = manager.timerStars.time;
		Press(KeyCode.I);
		// The press frame also counts Time.deltaTime while Playing, so the timer ends at time +
		// 1/60 − claimtTimePerShuffle.
		Assert.Equal(time + Time.deltaTime - manager.claimtTimePerShuffle, manager.timerStars.time, 3);
		Press(KeyCode.K);
		Assert.Equal(GameState.Finished, manager.gameState);
		Assert.True(manager.finishPanel.activeSelf);
		time = manager.timerStars.time;
		Press(KeyCode.I);
		Assert.Equal(time, manager.timerStars.time);
	}

	[Fact]
	public void CheatKeysDoNothingInAReleaseBuild()
	{
		ExampleScene.BuildLevel();
		Debug.isDebugBuild = false;
		GameplayManager manager = GameplayManager.Instance;
		float time = manager.timerStars.time;
		foreach (KeyCode key in new[] { KeyCode.U, KeyCode.I, KeyCode.K })
			Press(key);
		Assert.Equal(1, LevelManager.Instance.unlockedLevels);
		// Three frames of play only add 3/60 s.
		Assert.Equal(time + 3 * Time.deltaTime, manager.timerStars.time, 3);
		Assert.Equal(GameState.Playing, manager.gameState);
		Assert.False(manager.finishPanel.activeSelf);
	}

	[Fact]
	public void PushStartsWithTheAppIdAndOnlyARewardCreditsCoins()
	{
		// OneSignal's fields are static and outlive each test, so they are reset first.
		OneSignal.appId = null;
		OneSignal.tags.Clear();
		ExampleScene.BuildLevel();
		Assert.Equal("example-app-id", OneSignal.appId);
		Assert.Equal(Application.identifier, OneSignal.tags["bundleId"]);
		OneSignal.Open(null);
		OneSignal.Open(new Dictionary<string, object> { { "level", 3 } });
		// Opening with no data, or with data lacking "reward", credits nothing; 50 under "reward"
		// gives 50 coins.
		OneSignal.Open(new Dictionary<string, object> { { "reward", 50 } });
		Assert.Equal(50, SingletonPrefab<GameConstructor>.Instance.coins);
	}
}
