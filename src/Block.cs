/*
 * Block holds one board piece's selection and material state and uses raycasts to decide whether
 * the piece can be picked. UpdateCanSelectedStatus casts four sideways rays to find neighbours and
 * four rays toward -z from the collider's corners to find covering blocks. It stores canSelected
 * and the neighbour list that ShakeNeighbord later shakes. UpdateMaterialBlock turns the selected,
 * selectable and highlighting flags into one of GameplayManager's materials. DestroyBlock runs a
 * falling animation that ends with the object inactive, and ReviveBlock stops it and restores the
 * block at its blockPoint. The ray5 to ray8 fields are shared by UpdateCanSelectedStatus,
 * IsUnderBlockSomeType and OnDrawGizmos, and each of them overwrites some of these fields.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Block : MonoBehaviour {

	/// <summary>
	/// IsUnderBlockSomeType and the gizmo rays compare this value with the typeBlock of the block a
	/// ray hits.
	/// </summary>
	public TypeBlock typeBlock;
	[HideInInspector]
	public BlockPoint blockPoint;

	bool isSelected;
	[HideInInspector]
	public Renderer rendererBlock;
	
	public bool IsSelected {
		get {
			return isSelected;
		}
	}
	private Vector3 boxColliderSize;
	public Transform cachedTransform;
	/// <summary>
	/// Only UpdateCanSelectedStatus sets this, so it stays false until that method has run.
	/// </summary>
	bool canSelected;
	public bool CanSelected {
		get {
			return canSelected;
		}
	}
	bool onBoard;
	public bool OnBoard {
		get {
			return onBoard;
		}
		set { 
			onBoard = value;
		}
	}
	//-------------
	Ray ray1, ray2,ray3,ray4,ray5,ray6,ray7,ray8;
	/// <summary>
	/// Only UpdateCanSelectedStatus assigns this list, so ShakeNeighbord needs that call first
	/// because the list is null until then.
	/// </summary>
	private List<Block> neighbors;
	//-------------

	private void Awake()
	{
		//cache Transform for optimize
		cachedTransform = transform;
		//-------------------
		// Area see
		boxColliderSize = GetComponent<BoxCollider>().size;
			//-------------
		rendererBlock = GetComponent<Renderer>();
	}

	public override string ToString()
	{
		return cachedTransform + " "+ rendererBlock +" "+OnBoard;
	}
	

	/// <summary>
	/// The default is non-highlight mode, where the material follows only the selection flag.
	/// </summary>
	public void SetSelected(bool selected,bool isHighlightingMode=false)
	{
		isSelected = selected; 
		UpdateMaterialBlock(isHighlightingMode);
	}

	public void UpdateMaterialBlock(bool isHighlight)
	{
		// In highlighting mode a block that cannot be selected shows the unhighlight material
		// whatever its selection, so selection shows only on selectable blocks.
		if (isHighlight)
		{
			if (CanSelected)
				rendererBlock.material = isSelected ? GameplayManager.Instance.selectedMaterial : GameplayManager.Instance.normalMaterial;
			else
				rendererBlock.material = GameplayManager.Instance.unhighlightMaterial;
		}
		else
		{
			rendererBlock.material = isSelected ? GameplayManager.Instance.selectedMaterial : GameplayManager.Instance.normalMaterial;
		}
	}

	public void DestroyBlock()
	{
		SetSelected(false);
		// Clearing onBoard removes the block from the bounds that CameraDragZoom frames on its
		// next UpdateCamera.
		onBoard = false;
		StartCoroutine(FallingDown());
	}
	

	public void OnDrawGizmos()
	{
		Gizmos.color = Color.white;
		// The BoxCollider and transform are read directly instead of the fields cached in Awake,
		// which are unset when Awake has not run. The corner offset is half the size less 0.5, so
		// a 3 by 3 collider puts the four ray origins 1 unit from the centre on each axis.
		Vector3 offSetY = Vector3.up * (GetComponent<BoxCollider>().size.z /2-0.5f);
		Vector3 offSetX = Vector3.left * (GetComponent<BoxCollider>().size.x /2-0.5f);
		Vector3 dir = Vector3.forward;
		Ray rayGizmo = new Ray(transform.position + offSetX + offSetY, dir);
		Gizmos.DrawLine(rayGizmo.origin, rayGizmo.origin + GetComponent<BoxCollider>().size.x * rayGizmo.direction);

		ray6 = new Ray(transform.position  - offSetX + offSetY, dir);
		Gizmos.DrawLine(ray6.origin, ray6.origin + GetComponent<BoxCollider>().size.x * ray6.direction);

		ray7 = new Ray(transform.position  + offSetX - offSetY , dir);
		Gizmos.DrawLine(ray7.origin, ray7.origin + GetComponent<BoxCollider>().size.x * ray7.direction);
		
		ray8 = new Ray(transform.position - offSetX - offSetY, dir);
		Gizmos.DrawLine(ray8.origin, ray8.origin + GetComponent<BoxCollider>().size.x * ray8.direction);
		// Red redraws any corner ray that hits a block of the same type, which is the same test
		// IsUnderBlockSomeType uses to return false.
		Gizmos.color = Color.red;
		RaycastHit hit;
		if (Physics.Raycast(rayGizmo, out hit, GetComponent<BoxCollider>().size.x, GameplayManager.Instance.layerBlock))
		{
			if (hit.collider && hit.collider.GetComponent<Block>() && hit.collider.GetComponent<Block>().typeBlock == typeBlock )
				Gizmos.DrawLine(rayGizmo.origin, rayGizmo.origin + GetComponent<BoxCollider>().size.x * rayGizmo.direction);
		}
		if (Physics.Raycast(ray6, out hit, GetComponent<BoxCollider>().size.x, GameplayManager.Instance.layerBlock))
		{
			if (hit.collider && hit.collider.GetComponent<Block>() &&
				hit.collider.GetComponent<Block>().typeBlock == typeBlock)
				Gizmos.DrawLine(ray6.origin, ray6.origin + GetComponent<BoxCollider>().size.x * ray6.direction);
		}
		if (Physics.Raycast(ray7, out hit, GetComponent<BoxCollider>().size.x, GameplayManager.Instance.layerBlock))
		{
			if (hit.collider && hit.collider.GetComponent<Block>() &&
				hit.collider.GetComponent<Block>().typeBlock == typeBlock)
				Gizmos.DrawLine(ray7.origin, ray7.origin + GetComponent<BoxCollider>().size.x * ray7.direction);
		}
		if (Physics.Raycast(ray8, out hit, GetComponent<BoxCollider>().size.x, GameplayManager.Instance.layerBlock))
		{
			if (hit.collider && hit.collider.GetComponent<Block>() &&
				hit.collider.GetComponent<Block>().typeBlock == typeBlock)
				Gizmos.DrawLine(ray8.origin, ray8.origin + GetComponent<BoxCollider>().size.x * ray8.direction);
		}
	}
	public void UpdateCanSelectedStatus(bool highLightMode)
	{
		// Side rays start 3 units above and below the centre. A ray that starts inside a collider
		// does not report it, so this block's own box is ignored. With a length of size.x the rays
		// reach half a width past the edge, which is 2 units for a block 4 wide.
		ray1 = new Ray(cachedTransform.position + Vector3.up * 3, Vector3.left);
		ray2 = new Ray(cachedTransform.position + Vector3.down * 3, Vector3.left);
		ray3 = new Ray(cachedTransform.position + Vector3.up * 3, Vector3.right);
		ray4 = new Ray(cachedTransform.position + Vector3.down * 3, Vector3.right);
		// Corner rays point toward -z, the side where CameraDragZoom places the camera, and use
		// the same corner offsets as IsUnderBlockSomeType.
		ray5 = new Ray(cachedTransform.position + Vector3.left * (boxColliderSize.x / 2 - 0.5f) + Vector3.up * (boxColliderSize.z / 2 - 0.5f),Vector3.back);
		ray6 = new Ray(cachedTransform.position + Vector3.right * (boxColliderSize.x / 2 - 0.5f) + Vector3.up * (boxColliderSize.z / 2 - 0.5f),Vector3.back);
		ray7 = new Ray(cachedTransform.position + Vector3.left * (boxColliderSize.x / 2 - 0.5f) + Vector3.down * (boxColliderSize.z / 2 -0.5f), Vector3.back);
		ray8 = new Ray(cachedTransform.position + Vector3.right * (boxColliderSize.x / 2 - 0.5f) + Vector3.down * (boxColliderSize.z / 2 - 0.5f), Vector3.back);


		RaycastHit hit1;
		RaycastHit hit2;
		RaycastHit hit3;
		RaycastHit hit4;
		RaycastHit hit5;
		RaycastHit hit6;
		bool isBlockedLeftUp = Physics.Raycast(ray1, out hit1, boxColliderSize.x, GameplayManager.Instance.layerBlock);
		bool isBlockedLeftDown = Physics.Raycast(ray2, out hit2, boxColliderSize.x, GameplayManager.Instance.layerBlock);
		bool isBlockedRightUp = Physics.Raycast(ray3, out hit3, boxColliderSize.x, GameplayManager.Instance.layerBlock);
		bool isBlockedRightDown = Physics.Raycast(ray4, out hit4, boxColliderSize.x, GameplayManager.Instance.layerBlock);
		bool isBlockedUpper1 = Physics.Raycast(ray5, out hit5, boxColliderSize.x, GameplayManager.Instance.layerBlock);
		bool isBlockedUpper2 = Physics.Raycast(ray6, out hit6, boxColliderSize.x, GameplayManager.Instance.layerBlock);
		// hit5 and hit6 are reused here because only the returned flags of these corner casts are
		// read.
		bool isBlockedUpper3 = Physics.Raycast(ray7, out hit5, boxColliderSize.x, GameplayManager.Instance.layerBlock);
		bool isBlockedUpper4 = Physics.Raycast(ray8, out hit6, boxColliderSize.x, GameplayManager.Instance.layerBlock);

		bool isStableLeft = !isBlockedLeftUp && !isBlockedLeftDown;
		bool isStableRight = !isBlockedRightUp && !isBlockedRightDown;
		bool isStableUpper = !isBlockedUpper1 && !isBlockedUpper2 && !isBlockedUpper3 && !isBlockedUpper4;

		// A block is selectable only when no corner ray hits anything and at least one whole side
		// is free. For example, a block hit on its left-up ray but clear on both right rays and
		// all corners can be selected.
		canSelected = isStableUpper && (isStableLeft || isStableRight);
		//-------------------------
		neighbors = new List<Block>();
		// Contains stops a neighbour that is hit by both rays on one side from being added twice.
		if (isBlockedLeftUp && !neighbors.Contains(hit1.collider.GetComponent<Block>()))
        {
			neighbors.Add(hit1.collider.GetComponent<Block>());
        }
		if (isBlockedLeftDown && !neighbors.Contains(hit2.collider.GetComponent<Block>()))
		{
			neighbors.Add(hit2.collider.GetComponent<Block>());
		}
		if (isBlockedRightUp && !neighbors.Contains(hit3.collider.GetComponent<Block>()))
		{
			neighbors.Add(hit3.collider.GetComponent<Block>());
		}
		if (isBlockedRightDown && !neighbors.Contains(hit4.collider.GetComponent<Block>()))
		{
			neighbors.Add(hit4.collider.GetComponent<Block>());
		}
		//----------------------
		UpdateMaterialBlock(highLightMode);
	}

	/// <summary>
	/// Casts from the four corners toward +z and returns false as soon as one ray hits a block of
	/// the same typeBlock. Hits on other types, or no hits at all, lead to true.
	/// </summary>
	public bool IsUnderBlockSomeType()
	{
		Vector3 offSetY = Vector3.up * (boxColliderSize.z / 2 - 0.5f);
		Vector3 offSetX = Vector3.left * (boxColliderSize.x / 2 - 0.5f);
		Vector3 dir = Vector3.forward;
		ray5 = new Ray(cachedTransform.position + offSetX + offSetY, dir);
		ray6 = new Ray(cachedTransform.position - offSetX + offSetY, dir);
		ray7 = new Ray(cachedTransform.position + offSetX - offSetY, dir);
		ray8 = new Ray(cachedTransform.position - offSetX - offSetY, dir);
		
		RaycastHit hit;
		if (Physics.Raycast(ray5, out hit, boxColliderSize.x, GameplayManager.Instance.layerBlock))
		{
			if (hit.collider && hit.collider.GetComponent<Block>() && hit.collider.GetComponent<Block>().typeBlock == typeBlock)
				return false;
		}
		if (Physics.Raycast(ray6, out hit, boxColliderSize.x, GameplayManager.Instance.layerBlock))
		{
			if (hit.collider && hit.collider.GetComponent<Block>() &&
				hit.collider.GetComponent<Block>().typeBlock == typeBlock)
				return false;
		}
		if (Physics.Raycast(ray7, out hit, boxColliderSize.x, GameplayManager.Instance.layerBlock))
		{
			if (hit.collider && hit.collider.GetComponent<Block>() &&
				hit.collider.GetComponent<Block>().typeBlock == typeBlock)
				return false;
		}
		if (Physics.Raycast(ray8, out hit, boxColliderSize.x, GameplayManager.Instance.layerBlock))
		{
			if (hit.collider && hit.collider.GetComponent<Block>() &&
				hit.collider.GetComponent<Block>().typeBlock == typeBlock)
				return false;
		}
		return true;
	}

	public void ShakeNeighbord()
	{
		foreach (Block neighbor in neighbors)
		{
			// Each neighbour shakes for 0.5 seconds in x and y only, so its depth on the board is
			// kept.
			neighbor.transform.DOShakePosition(0.5f, new Vector3(1, 1, 0), 12, 20, false, true);
		}
	}
	
	//-------------
	IEnumerator FallingDown()
	{
		// The block sits on the FallingBlock layer while it falls, and ReviveBlock sets it back to
		// Block.
		gameObject.layer = LayerMask.NameToLayer("FallingBlock");
		// Integer Random.Range excludes its maximum, so speed is 30 to 39 units per second and
		// spin is 40 to 44 degrees per second.
		int fallingSpeed =Random.Range(30,40);
		int fallingRotate = Random.Range(40,45);
		Vector3 vectorRotation = new Vector3(Random.Range(0, 90), Random.Range(0, 90), Random.Range(0, 90));
		// The 20-unit shift toward -z moves the falling block out of the board plane before it
		// drops.
		transform.position += Vector3.back * 20;
		// The fall runs for a fixed 200 frames rather than a fixed time. At 60 frames per second
		// that is about 3.3 seconds, or about 117 units at speed 35. Translate works in the
		// block's own space, so the drop direction turns with the spin.
		for(int i =0;i<200;i++)
		{
			transform.Translate(Vector3.down * fallingSpeed * Time.deltaTime);
			transform.Rotate(vectorRotation, fallingRotate * Time.deltaTime);
			yield return new WaitForEndOfFrame();
		}
		
		// Deactivation ends the fall, and the object stays in the scene for ReviveBlock.
		gameObject.SetActive(false);
		yield return null;
	}

	public void ReviveBlock(bool isHighlightingMode, float duration)
	{
		// Stopping coroutines first keeps an unfinished fall from moving or deactivating the
		// revived block.
		StopAllCoroutines();
		gameObject.layer = LayerMask.NameToLayer("Block");
		transform.position = blockPoint.transform.position;
		transform.rotation = blockPoint.transform.rotation;

		gameObject.SetActive(true);
		
		SetSelected(false, isHighlightingMode);
		OnBoard = true;

		// Through DOTween the scale grows from zero to one over duration seconds.
		transform.localScale = Vector3.zero;
		transform.DOScale(1, duration);
	}
}
