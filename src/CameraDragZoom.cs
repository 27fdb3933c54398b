/*
 * Frames the camera on the blocks still on the board and switches between a fixed framed view and
 * free touch pan and zoom. InitCamera or UpdateCamera centres the view on the union of on-board
 * block bounds, offset along z by maxHeight. It then sets the touch camera's pan limits from the
 * frustum at the maximum field of view. ZoomIn hands control to MobileTouchCamera and
 * TouchInputController, and ZoomOut gives it back and reframes once the zoom returns to its
 * maximum.
 */
using System.Collections.Generic;
using UnityEngine;
using BitBenderGames;
using DG.Tweening;

public class CameraDragZoom : Singleton<CameraDragZoom>
{
	// local camera
	new Camera camera;
	Vector3 startPosCamera;
	Vector3 upperLeftLimit, downRightLimit;
	//input for mouse scroll
	Vector2 beginMousePos;
	//deltaMouse for calculate deltaMousePos
	Vector2 deltaMousePos;
	//data for calculate Zoom
	public float stepZoom = 5;
	public float maxFov = 65;
	public float minFov = 20;
	public float maxHeight = -80;

	public List<Block> blocks;
	private Vector3 centerFocused;

	MobileTouchCamera mobileTouchCamera;
	TouchInputController touchInputController;
	[HideInInspector]
	public bool zoomActive;

	bool dragging;
	bool dragLater;
	public float clickTrashold = 0.15f;

	public float dragEndTime;
	float dragStartTime;
	private void Awake()
	{
		camera = GetComponent<Camera>();
		mobileTouchCamera = GetComponent<MobileTouchCamera>();
		touchInputController = GetComponent<TouchInputController>();

		// Awake and InitCamera keep the touch camera's zoom range equal to minFov and maxFov, and
		// both controllers start disabled until ZoomIn.
		mobileTouchCamera.CamZoom = camera.fieldOfView;
		mobileTouchCamera.CamZoomMin = minFov;
		mobileTouchCamera.CamZoomMax = maxFov;

		mobileTouchCamera.enabled = false;
		touchInputController.enabled = false;
	}

	internal void InitCamera(List<Block> allBlocks,int defaultZoom)
	{
		camera.fieldOfView = GameplayManager.Instance.cameraFOV;
		
		mobileTouchCamera.CamZoom = camera.fieldOfView;
		mobileTouchCamera.CamZoomMin = minFov;
		mobileTouchCamera.CamZoomMax = maxFov;

		mobileTouchCamera.enabled = false;
		touchInputController.enabled = false;

		zoomActive = false;

		blocks = allBlocks;
		UpdateCamera();
		// The default zoom is set after framing, and the touch controllers stay off until ZoomIn.
		mobileTouchCamera.CamZoom = defaultZoom;
	}
	
	float GetFrustrumHeight(float distance)
	{
		// Gives the view height at distance for the widest zoom. With maxFov 65 and distance -80
		// it is 2 * -80 * tan(32.5°), about -101.9, so the sign follows the distance.
		return 2.0f * distance * Mathf.Tan(mobileTouchCamera.CamZoomMax* 0.5f * Mathf.Deg2Rad);
	}

	public void UpdateCamera()
	{
		if (GameplayManager.Instance.gameState != GameState.Playing)
		{
			// Outside the Playing state any running move tween is paused and framing is skipped.
			transform.DOPause();
			return;
		}
		var boundsList = new List<Bounds>();
		for (var i = 0; i < blocks.Count; i++)
		{
			if (blocks[i].OnBoard)
			{
				boundsList.Add(blocks[i].rendererBlock.bounds);
			}
		}
		if (boundsList.Count > 0)
		{
			centerFocused = CalcCenter(boundsList);
			if (!zoomActive)
			{
				// While zoomed, the view is left to the touch controller, though the limits below
				// are still refreshed.
				transform.DOMove(new Vector3(centerFocused.x, centerFocused.y, centerFocused.z+ maxHeight), 1);
			}
			startPosCamera = new Vector3(centerFocused.x, centerFocused.y, centerFocused.z + maxHeight);
			UpdateStartLimits(maxHeight);
		}
	}

	public void ZoomIn()
	{
		// With stepZoom 5 a zoom of 65 becomes 60, and the first ZoomIn also turns on touch pan.
		mobileTouchCamera.CamZoom = Mathf.Clamp(mobileTouchCamera.CamZoom - stepZoom, minFov, maxFov);
		if (!zoomActive)
		{
			zoomActive = true;
			mobileTouchCamera.enabled = true;
			touchInputController.enabled = true;
		}
	}

	public void ZoomOut()
	{
		mobileTouchCamera.CamZoom = Mathf.Clamp(mobileTouchCamera.CamZoom + stepZoom, minFov, maxFov);
		// Reaching the top of the range, 65 by default, leaves zoom mode and reframes.
		if (mobileTouchCamera.CamZoom >= mobileTouchCamera.CamZoomMax)
		{
			zoomActive = false;
			touchInputController.enabled = false;
			mobileTouchCamera.enabled = false;
			UpdateCamera();
		}
	}


	Vector3 CalcCenter(List<Bounds> bounds)
	{
		var min = Vector3.one * Mathf.Infinity;
		var max = Vector3.one * Mathf.NegativeInfinity;
		foreach (var b in bounds)
		{
			min = Vector3.Min(min, b.min);
			max = Vector3.Max(max, b.max);
		}
		// x and y are the middle of the combined box, while z takes the smallest z, the face on
		// the camera's side. For example, boxes spanning x from -2 to 6 give x 2.
		var center = (max + min) / 2;
		center.z = min.z;
		return center;
	}

	private void UpdateStartLimits(float distance)
	{
		float frustumHeight = GetFrustrumHeight(distance);
		float frustumWidth = frustumHeight * camera.aspect;

		upperLeftLimit = new Vector3(startPosCamera.x - frustumWidth / 2, startPosCamera.y + frustumHeight / 2, startPosCamera.z);
		downRightLimit = new Vector3(startPosCamera.x + frustumWidth / 2, startPosCamera.y - frustumHeight / 2, startPosCamera.z);
		// With the negative default distance the width and height are negative, so the corner
		// named upper-left holds the larger x and y. Reading the corners crosswise still puts
		// BoundaryMax above BoundaryMin, about 101.9 units apart in y at the default values.
		mobileTouchCamera.BoundaryMax = new Vector2(upperLeftLimit.x, downRightLimit.y);
		mobileTouchCamera.BoundaryMin = new Vector2(downRightLimit.x, upperLeftLimit.y);
	}

	
	private Vector2 getWorldPoint(Vector2 screenPoint)
	{
		return Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,
											   Input.mousePosition.y, Mathf.Abs(camera.transform.position.z)));
	}
}
