/*
 * Checks how CameraDragZoom frames the board's blocks at level start and follows removals after
 * UpdateCamera. It also checks that the camera stays put once play is over or the board is empty,
 * and that ZoomIn and ZoomOut step the field of view and hand panning to MobileTouchCamera.
 */
using System.Collections.Generic;
using BitBenderGames;
using UnityEngine;
using Xunit;

public class CameraTests
{
	[Fact]
	public void CameraFramesTheBlocksOnTheBoard()
	{
		List<Block> blocks = ExampleScene.BuildLevel();
		CameraDragZoom zoom = CameraDragZoom.Instance;
		MobileTouchCamera touchCamera = zoom.GetComponent<MobileTouchCamera>();
		BlockTests.Near(new Vector3(4, 0, -84.5f), zoom.transform.position);
		// The limits come from the half height for 80 units at a 65° field of view: 80·tan(32.5°)
		// ≈ 50.97. Times the 16:9 aspect that is ≈ 90.6, so BoundaryMin.x ≈ 4 − 90.6 = −86.6.
		float halfHeight = 80 * Mathf.Tan(65 / 2f * Mathf.Deg2Rad);
		Assert.Equal(4 - halfHeight * zoom.GetComponent<Camera>().aspect, touchCamera.BoundaryMin.x, 3);
		Assert.Equal(halfHeight, touchCamera.BoundaryMax.y, 3);

		blocks[3].DestroyBlock();
		blocks[2].DestroyBlock();
		zoom.UpdateCamera();
		// 61 frames of 1/60 s give the camera just over one second to reach the frame of A and B.
		ExampleScene.Frames(61);
		BlockTests.Near(new Vector3(2, 0, -81.5f), zoom.transform.position);
	}

	[Fact]
	public void CameraStaysOutsidePlayingAndWithNoBlockOnTheBoard()
	{
		List<Block> blocks = ExampleScene.BuildLevel();
		CameraDragZoom zoom = CameraDragZoom.Instance;
		blocks[3].DestroyBlock();
		zoom.UpdateCamera();
		ExampleScene.Frames(10);
		Vector3 stopped = zoom.transform.position;
		GameplayManager.Instance.gameState = GameState.Finished;
		zoom.UpdateCamera();
		ExampleScene.Frames(60);
		Assert.Equal(stopped, zoom.transform.position);

		GameplayManager.Instance.gameState = GameState.Playing;
		Vector2 limits = zoom.GetComponent<MobileTouchCamera>().BoundaryMin;
		blocks.ForEach(block => block.DestroyBlock());
		zoom.UpdateCamera();
		ExampleScene.Frames(60);
		Assert.Equal(stopped, zoom.transform.position);
		Assert.Equal(limits, zoom.GetComponent<MobileTouchCamera>().BoundaryMin);
	}

	[Fact]
	public void ZoomButtonsStepTheZoomAndHandPanToTouchWhileZoomed()
	{
		List<Block> blocks = ExampleScene.BuildLevel();
		CameraDragZoom zoom = CameraDragZoom.Instance;
		MobileTouchCamera touchCamera = zoom.GetComponent<MobileTouchCamera>();
		TouchInputController touchInput = zoom.GetComponent<TouchInputController>();
		zoom.ZoomIn();
		// One ZoomIn gives 60 and turns touch panning and touch input on.
		Assert.Equal(60, touchCamera.CamZoom);
		Assert.True(touchCamera.enabled && touchInput.enabled);
		for (int i = 0; i < 10; i++)
			zoom.ZoomIn();
		Assert.Equal(zoom.minFov, touchCamera.CamZoom);

		Vector3 before = zoom.transform.position;
		Vector2 limits = touchCamera.BoundaryMin;
		blocks[2].DestroyBlock();
		zoom.UpdateCamera();
		ExampleScene.Frames(61);
		// While zoomed in, UpdateCamera keeps the position and only changes the pan limits.
		Assert.Equal(before, zoom.transform.position);
		Assert.NotEqual(limits, touchCamera.BoundaryMin);

		zoom.ZoomOut();
		Assert.Equal(25, touchCamera.CamZoom);
		Assert.True(touchCamera.enabled);
		for (int i = 0; i < 8; i++)
			zoom.ZoomOut();
		Assert.Equal(zoom.maxFov, touchCamera.CamZoom);
		// At maxFov both touch components are off, and the camera again moves itself to frame the
		// blocks left.
		Assert.False(touchCamera.enabled || touchInput.enabled);
		ExampleScene.Frames(61);
		BlockTests.Near(new Vector3(2, 0, -84.5f), zoom.transform.position);
	}
}
