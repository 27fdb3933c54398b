/*
 * Checks Block on scenes built by ExampleScene, with time driven by Engine.Frame: level setup,
 * pick rules and materials, selection, the same-type check and its gizmo rays, shaking, and the
 * timed fall and revival. Parallel runs are off because the engine's scene, Gizmos.lines and
 * Input.keysUp are static and shared by all tests.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BlockTests
{
	/// <summary>
	/// Compares by distance under 0.001, as tween and camera maths leave float rounding.
	/// </summary>
	internal static void Near(Vector3 expected, Vector3 actual) =>
		Assert.True((expected - actual).magnitude < 0.001f, expected + " != " + actual);

	[Fact]
	public void LevelStartPutsEachBlockOnTheBoardAtItsPointAndRefreshesPicks()
	{
		List<Block> blocks = ExampleScene.BuildLevel();
		Assert.Equal(GameState.Playing, GameplayManager.Instance.gameState);
		foreach (Block block in blocks)
		{
			Assert.True(block.OnBoard);
			Assert.Equal(block.transform.position, block.blockPoint.transform.position);
		}
		Assert.Equal(new[] { "C", "D" }, blocks.Where(block => block.CanSelected).Select(block => block.name));
		Assert.Equal(blocks, CameraDragZoom.Instance.blocks);
	}

	[Fact]
	public void PickRuleNeedsNothingInFrontAndOneWholeSideFree()
	{
		List<Block> blocks = ExampleScene.BuildLevel();
		Block a = blocks[0], b = blocks[1], c = blocks[2], d = blocks[3];
		Assert.True(d.CanSelected);
		Assert.False(a.CanSelected);
		Assert.True(c.CanSelected);
		// Passing true also sets the material: unhighlight for a block that cannot be picked,
		// normal for one that can.
		a.UpdateCanSelectedStatus(true);
		Assert.Same(GameplayManager.Instance.unhighlightMaterial, a.rendererBlock.material);
		c.UpdateCanSelectedStatus(true);
		Assert.Same(GameplayManager.Instance.normalMaterial, c.rendererBlock.material);

		// Removing D frees A but not B, once every block is refreshed.
		d.DestroyBlock();
		blocks.ForEach(block => block.UpdateCanSelectedStatus(false));
		Assert.True(a.CanSelected);
		Assert.False(b.CanSelected);
	}

	[Fact]
	public void SelectionSwitchesBetweenSelectedAndNormalMaterial()
	{
		Block d = ExampleScene.BuildLevel()[3];
		d.SetSelected(true);
		Assert.True(d.IsSelected);
		Assert.Same(GameplayManager.Instance.selectedMaterial, d.rendererBlock.material);
		d.SetSelected(false);
		Assert.Same(GameplayManager.Instance.normalMaterial, d.rendererBlock.material);
	}

	/// <summary>
	/// Two stacks on a bare scene: Bamboo on Bamboo and Circle on Bamboo. One frame then runs each
	/// new behaviour's Start.
	/// </summary>
	static Block[] StackedPairs()
	{
		ExampleScene.Build();
		Block bottom = ExampleScene.AddBlock("bottom", TypeBlock.Bamboo, 0, 0);
		Block sameTop = ExampleScene.AddBlock("same", TypeBlock.Bamboo, 0, -3);
		ExampleScene.AddBlock("under", TypeBlock.Bamboo, 8, 0);
		Block otherTop = ExampleScene.AddBlock("other", TypeBlock.Circle, 8, -3);
		Engine.Frame();
		return new[] { bottom, sameTop, otherTop };
	}

	[Fact]
	public void UnderBlockOfTheSameTypeIsFalseOnlyOverThatType()
	{
		Block[] blocks = StackedPairs();
		// Only the block lying over its own type answers false.
		Assert.True(blocks[0].IsUnderBlockSomeType());
		Assert.False(blocks[1].IsUnderBlockSomeType());
		Assert.True(blocks[2].IsUnderBlockSomeType());
	}

	[Fact]
	public void GizmosDrawFourWhiteRaysAndRedWhereTheSameTypeLiesBehind()
	{
		Block[] blocks = StackedPairs();
		blocks[1].OnDrawGizmos();
		// That block adds four red rays to the four white ones; Gizmos.lines is static, so it is
		// cleared between counts.
		Assert.Equal(4, Gizmos.lines.Count(line => line.color.Equals(Color.white)));
		Assert.Equal(4, Gizmos.lines.Count(line => line.color.Equals(Color.red)));
		Gizmos.lines.Clear();
		blocks[2].OnDrawGizmos();
		Assert.Equal(new[] { Color.white }, Gizmos.lines.Select(line => line.color).Distinct());
		Assert.Equal(4, Gizmos.lines.Count);

		// With Engine.playing false, AddComponent calls no Awake, so this check holds without
		// Awake; playing is restored at once. The new block lies over the Circle one, hence the
		// red rays.
		Engine.playing = false;
		Block unwoken = ExampleScene.AddBlock("edit mode", TypeBlock.Circle, 8, -6);
		Engine.playing = true;
		Gizmos.lines.Clear();
		unwoken.OnDrawGizmos();
		Assert.Equal(4, Gizmos.lines.Count(line => line.color.Equals(Color.red)));
	}

	[Fact]
	public void ShakeMovesEachNeighbourAndLeavesItWhereItWas()
	{
		List<Block> blocks = ExampleScene.BuildLevel();
		blocks[2].ShakeNeighbord();
		// With deltaTime fixed at 1/60, 5 frames fall mid-shake, and 35 frames end it with B back
		// at its start.
		ExampleScene.Frames(5);
		Assert.NotEqual(new Vector3(4, 0, 0), blocks[1].transform.position);
		Assert.Equal(new Vector3(0, 0, 0), blocks[0].transform.position);
		ExampleScene.Frames(30);
		Assert.Equal(new Vector3(4, 0, 0), blocks[1].transform.position);
	}

	[Fact]
	public void DestroyedBlockLeavesTheBoardAtOnceAndFallsFor200Frames()
	{
		Block d = ExampleScene.BuildLevel()[3];
		d.SetSelected(true);
		d.DestroyBlock();
		Assert.False(d.OnBoard);
		Assert.False(d.IsSelected);
		Assert.Equal(LayerMask.NameToLayer("FallingBlock"), d.gameObject.layer);
		// The block drops to z -23 at once, stays active for 199 frames and is deactivated on the
		// 200th.
		Assert.Equal(-23, d.transform.position.z, 3);
		ExampleScene.Frames(199);
		Assert.True(d.gameObject.activeSelf);
		Engine.Frame();
		Assert.False(d.gameObject.activeSelf);
	}

	[Fact]
	public void ReviveStopsTheFallAndGrowsBackAtTheBlockPoint()
	{
		Block d = ExampleScene.BuildLevel()[3];
		d.DestroyBlock();
		ExampleScene.Frames(10);
		d.ReviveBlock(false, 0.5f);
		// After revival the scale grows from zero to near one, and the block is still active long
		// past the 200 frames at which the fall would have ended it.
		Assert.Equal(d.blockPoint.transform.position, d.transform.position);
		Assert.Equal(d.blockPoint.transform.rotation, d.transform.rotation);
		Assert.Equal(LayerMask.NameToLayer("Block"), d.gameObject.layer);
		Assert.True(d.OnBoard && d.gameObject.activeSelf);
		Assert.Equal(new Vector3(0, 0, 0), d.transform.localScale);
		ExampleScene.Frames(15);
		Assert.InRange(d.transform.localScale.x, 0.4f, 0.6f);
		ExampleScene.Frames(200);
		Assert.True(d.gameObject.activeSelf);
		Near(Vector3.one, d.transform.localScale);
	}
}
