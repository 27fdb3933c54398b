/*
 * Starts a level: Start gives each block found in the scene a new BlockPoint at the block's
 * position and rotation and marks it on the board. It then sets Playing, refreshes each block's
 * pick status and hands the blocks and field of view to the camera. OpenFinishPanel ends play.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the level. On Start it puts the scene's blocks on the board and frames them.
/// </summary>
public class GameplayManager : Singleton<GameplayManager>
{
	public LayerMask layerBlock;
	public Material selectedMaterial;
	public Material normalMaterial;
	public Material unhighlightMaterial;
	public float cameraFOV = 65;
	public GameState gameState;
	public TimerStars timerStars;
	public float claimtTimePerShuffle = 10;
	public GameObject finishPanel;

	private void Start()
	{
		List<Block> blocks = new List<Block>(FindObjectsOfType<Block>());
		foreach (Block block in blocks)
		{
			block.blockPoint = new GameObject("BlockPoint").AddComponent<BlockPoint>();
			block.blockPoint.transform.position = block.transform.position;
			block.blockPoint.transform.rotation = block.transform.rotation;
			block.OnBoard = true;
		}
		gameState = GameState.Playing;
		// This is a second loop, so every block is already on the board when any of them is
		// checked.
		foreach (Block block in blocks)
			block.UpdateCanSelectedStatus(false);
		CameraDragZoom.Instance.InitCamera(blocks, (int)cameraFOV);
	}

	public void OpenFinishPanel()
	{
		gameState = GameState.Finished;
		finishPanel.SetActive(true);
	}
}
