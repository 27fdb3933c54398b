/*
 * Builds a small tile level in code on top of the UnityEngine replacement, runs frames, and prints
 * what the level's managers report. Build wipes the scene and creates the camera, the managers,
 * the cheat object and push start-up. AddBlock places tiles on the Block layer, and BuildLevel
 * then runs 70 frames so that Start and the early Updates have run. Main reads pickable tiles,
 * camera limits and zoom. It then feeds one released key per frame and opens a fake notification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BitBenderGames;
using CyneVik.GameConstructor;
using UnityEngine;

/// <summary>
/// The host's part: builds the level's scene in code, as Unity would load it, and runs frames.
/// </summary>
public static class ExampleScene
{
	/// <summary>
	/// A fresh scene with the camera, the managers, the cheat keys and push start-up; no blocks.
	/// </summary>
	public static void Build()
	{
		// Clear marks old objects destroyed, so cached singleton instances compare == null and are
		// looked up again in the new scene.
		Engine.Clear();
		Engine.layerNames[8] = "Block";
		Engine.layerNames[9] = "FallingBlock";
		Application.identifier = "com.example.tiles";

		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<Camera>();
		camera.AddComponent<MobileTouchCamera>();
		camera.AddComponent<TouchInputController>();
		camera.AddComponent<CameraDragZoom>();

		GameplayManager manager = new GameObject("GameplayManager").AddComponent<GameplayManager>();
		manager.layerBlock = 1 << LayerMask.NameToLayer("Block");
		manager.selectedMaterial = new Material { name = "Selected" };
		manager.normalMaterial = new Material { name = "Normal" };
		manager.unhighlightMaterial = new Material { name = "Unhighlight" };
		manager.timerStars = manager.gameObject.AddComponent<TimerStars>();
		manager.finishPanel = new GameObject("FinishPanel");
		// FindObjectsOfType skips inactive objects, so Frame runs nothing on this panel.
		manager.finishPanel.SetActive(false);

		new GameObject("LevelManager").AddComponent<LevelManager>();
		new GameObject("Cheatcode").AddComponent<CheatcodeScript>();
		GameObject constructor = new GameObject("GameConstructor");
		constructor.AddComponent<GameConstructor>().oneSignalAppId = "example-app-id";
		constructor.AddComponent<OneSignalInit>();
	}

	/// <summary>
	/// A tile 4 wide, 8 high and 3 deep at position; the board's layers go toward the camera (-z).
	/// </summary>
	public static Block AddBlock(string name, TypeBlock type, float x, float z)
	{
		GameObject block = new GameObject(name) { layer = LayerMask.NameToLayer("Block") };
		block.transform.position = new Vector3(x, 0, z);
		// With 4-wide tiles, B at x=4 touches A, and D at x=2, z=-3 spans z -4.5 to -1.5, lying on
		// the seam of A and B, one layer toward the camera.
		block.AddComponent<BoxCollider>().size = new Vector3(4, 8, 3);
		block.AddComponent<Renderer>();
		Block tile = block.AddComponent<Block>();
		tile.typeBlock = type;
		return tile;
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Engine.Frame();
	}

	/// <summary>
	/// A row of three tiles with a fourth laid across the first two.
	/// </summary>
	public static List<Block> BuildLevel()
	{
		Build();
		List<Block> blocks = new List<Block>
		{
			AddBlock("A", TypeBlock.Bamboo, 0, 0),
			AddBlock("B", TypeBlock.Bamboo, 4, 0),
			AddBlock("C", TypeBlock.Circle, 8, 0),
			AddBlock("D", TypeBlock.Circle, 2, -3)
		};
		// At the fixed deltaTime of 1/60, this is about 1.17 simulated seconds; the first frame
		// calls Start.
		Frames(70);
		return blocks;
	}

	static void Main()
	{
		List<Block> blocks = BuildLevel();
		MobileTouchCamera touchCamera = CameraDragZoom.Instance.GetComponent<MobileTouchCamera>();
		Console.WriteLine("pickable: " + string.Join(", ", blocks.Where(block => block.CanSelected).Select(block => block.name)));
		Console.WriteLine("camera at " + CameraDragZoom.Instance.transform.position + ", pan limits " + touchCamera.BoundaryMin + " to " + touchCamera.BoundaryMax);

		CameraDragZoom.Instance.ZoomIn();
		Console.WriteLine("zoom in: zoom " + touchCamera.CamZoom + ", touch pan " + touchCamera.enabled);
		CameraDragZoom.Instance.ZoomOut();
		Console.WriteLine("zoom out: zoom " + touchCamera.CamZoom + ", touch pan " + touchCamera.enabled);

		Debug.isDebugBuild = true;
		foreach (KeyCode key in new[] { KeyCode.U, KeyCode.I, KeyCode.K })
		{
			// Frame clears keysUp at its end, so GetKeyUp sees the key during exactly that one
			// frame.
			Input.keysUp.Add(key);
			Engine.Frame();
			Console.WriteLine("key " + key + ": unlocked levels " + LevelManager.Instance.unlockedLevels + ", timer " + GameplayManager.Instance.timerStars.time.ToString("F2") + " s, " + GameplayManager.Instance.gameState);
		}

		// Open does nothing unless a handler was registered through EndInit.
		OneSignal.Open(new Dictionary<string, object> { { "reward", 50 } });
		Console.WriteLine("notification with reward 50: coins " + SingletonPrefab<GameConstructor>.Instance.coins);
	}
}
