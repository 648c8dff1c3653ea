/*
 * Checks the crane scene's jobs by building it with CraneScene.Build, stepping it in 1/60 s frames
 * and asserting on Main, LevelController, DropPlace and the terrain. Begin sets the level and
 * empties LevelInfo.deforms, which are static and outlive a build. It then runs one frame so that
 * Start runs, and presses play unless told not to, because the scene begins with time stopped.
 * MoveHook holds the bucket slider at a value for 400 frames, long enough for the hook to reach
 * its limit.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// A test for each job of the crane scene, on the example's scene run by the stand-in's frame driver.
public class JobTests
{
	Main main;
	LevelController levels => main.GetComponent<LevelController>();
	TerrainData ground => GameObject.Find("Terrain").GetComponent<Terrain>().terrainData;
	/// <summary>
	/// Flattens a 33 by 33 corner of the heightmap row by row, so index = row * 33 + column; row
	/// 16, column 16 is 16 * 33 + 16 = 544.
	/// </summary>
	float[] heights => ground.GetHeights(0, 0, 33, 33).Cast<float>().ToArray();

	void Begin(int level, bool play = true)
	{
		LevelInfo.level_id = level;
		LevelInfo.deforms.Clear();
		main = CraneScene.Build();
		Frames(1);
		if(play)
			main.Pause();
	}

	static void Frames(int count)
	{
		for(int i = 0; i < count; i++)
			Engine.Frame(1 / 60f);
	}

	void MoveHook(float value)
	{
		main.OnBucketSliderDown();
		main.bucket_slider.value = value;
		Frames(400);
	}

	/// <summary>
	/// Matches within 1e-5, because adding and then subtracting the same height can leave float
	/// rounding behind.
	/// </summary>
	static void Close(float[] expected, float[] actual) => Assert.Equal(expected, actual, (a, b) => Math.Abs(a - b) < 1e-5);

	[Fact]
	public void StartShowsOnlyTheLevelsObjectsWithTimeStopped()
	{
		Begin(4, false);
		GameObject[][] all = { levels.level1, levels.level2, levels.level3, levels.level4, levels.level5, levels.level6 };
		for(int i = 0; i < 6; i++)
			Assert.All(all[i], level => Assert.Equal(i == 3, level.active));
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(main.cam_positions[0], Camera.main.transform.localPosition);
	}

	[Fact]
	public void PauseButtonPlaysAndPauses()
	{
		Begin(2);
		Assert.Equal((1f, true, false, false), (Time.timeScale, main.gameGUI[0].active, main.pauseGUI[0].active, levels.level2[0].active));
		main.Pause();
		Assert.Equal((0f, false, true), (Time.timeScale, main.gameGUI[0].active, main.pauseGUI[0].active));
	}

	[Fact]
	public void CamWrapsThroughViewsWithBucketCameraAndQuietFirstView()
	{
		Begin(1);
		Assert.Equal((false, 0.1f), (main.ambient.active, main.crane_sound.volume));
		main.Cam();
		Frames(1);
		Assert.Equal((main.cam_positions[1], true, 0.2f), (Camera.main.transform.localPosition, main.ambient.active, main.crane_sound.volume));
		main.Cam();
		main.Cam();
		Frames(1);
		Assert.Equal(main.hook_holder.FindChild("CameraDummy").position, Camera.main.transform.position);
		main.Cam();
		Frames(1);
		Assert.Equal(main.cam_positions[0], Camera.main.transform.localPosition);
	}

	[Fact]
	public void JoystickSwingsTheBodyOnlyWhileTimeRuns()
	{
		Begin(1, false);
		Transform body = main.transform.FindChild("Body");
		main.crane_joystick.input = new Vector2(50, 0);
		Frames(3);
		Assert.Equal(0, body.localRotation.eulerAngles.z);
		main.Pause();
		Frames(3);
		Assert.Equal(3, body.localRotation.eulerAngles.z, 3);
	}

	[Fact]
	public void SlidersMoveHolderAndHookWithinLimitsAndSpringBack()
	{
		Begin(1);
		main.OnHolderSliderDown();
		main.holder_slider.value = 1;
		Frames(1);
		Assert.Equal(-1.84f, main.hook_holder.localPosition.y, 3);
		Frames(400);
		Assert.Equal((-13f, 1.2f), (main.hook_holder.localPosition.y, MathF.Round(main.crane_sound.pitch, 3)));
		main.OnHolderSliderUp();
		Frames(100);
		// Once the holder slider is released, within 100 frames its value springs back to 0 and
		// the crane sound's pitch returns to 1.
		Assert.Equal((0f, 1f), (MathF.Round(main.holder_slider.value, 3), MathF.Round(main.crane_sound.pitch, 3)));
		MoveHook(1);
		Assert.Equal(17, main.hook.position.y);
		MoveHook(-1);
		Assert.Equal(2, main.hook.position.y);
		// A full bucket stops the hook at its container's min_y.
		main.bucket_filled = true;
		Frames(1);
		Assert.Equal(4, main.hook.position.y);
	}

	[Fact]
	public void DigScoopsOnceNearTheGroundThenCoolsDown()
	{
		Begin(1);
		GameObject place = levels.level1[1];
		main.Dig(place);
		// With the hook still raised, Dig records no deform.
		Assert.Empty(LevelInfo.deforms);
		MoveHook(-1);
		main.Dig(place);
		Assert.Equal((1, true, false, false), (LevelInfo.deforms.Count, main.bucket_filled, main.can_dig, place.active));
		main.bucket_filled = false;
		main.Dig(place);
		// can_dig was cleared by the first scoop, so this Dig records nothing even with an empty
		// bucket.
		Assert.Single(LevelInfo.deforms);
		// 125 frames, about 2.08 s, are enough for can_dig to come back.
		Frames(125);
		Assert.True(main.can_dig);
		main.bucket_filled = true;
		main.Dig(place);
		// A full bucket blocks digging even after the cooldown.
		Assert.Single(LevelInfo.deforms);
		// Level 4 keeps its dig place while its goal counter isn't 4.
		Begin(4);
		MoveHook(-1);
		main.Dig(levels.level4[1]);
		Assert.True(main.bucket_filled && levels.level4[1].active);
	}

	[Fact]
	public void LoweredContainerIsSetDownOnlyWithHolderAndJoystickAtRest()
	{
		Begin(2);
		DropPlace place = levels.level2[1].GetComponent<DropPlace>();
		Transform container = levels.level2[2].transform;
		main.OnHolderSliderDown();
		main.holder_slider.value = 1;
		MoveHook(-1);
		main.OnHolderSliderUp();
		MoveHook(1);
		main.crane_joystick.input = new Vector2(1, 0);
		MoveHook(-1);
		// The container is lowered while the joystick is off centre, so nothing is counted.
		Assert.Equal(0, place.drops);
		main.crane_joystick.input = Vector2.zero;
		MoveHook(1);
		main.bucket_filled = true;
		MoveHook(-1);
		// After the drop, the container is detached and untagged, and the bucket is emptied.
		Assert.Equal((1, null, "Untagged", false, 0.7f), (place.drops, container.parent, container.tag, main.bucket_filled, MathF.Round(place.transform.position.y, 3)));
	}

	[Fact]
	public void FloorSpotTakesOnlyItsOwnContainer()
	{
		Begin(6);
		DropPlace place = levels.level6[1].GetComponent<DropPlace>();
		DropPlace spot = place.transform.GetChild(0).GetComponent<DropPlace>();
		GameObject container = levels.level6[2];
		// A name that differs from the spot's keeps the container from being taken there.
		container.name = "Other";
		MoveHook(-1);
		Assert.Equal(0, place.drops);
		MoveHook(1);
		// Matching the spot's name lets the same lowering count as a drop.
		container.name = spot.name;
		MoveHook(-1);
		Assert.Equal((1, spot.transform.position, false, false, false), (place.drops, container.transform.position, container.GetComponent<Container>().floor, spot.gameObject.active, spot.highlight.active));
	}

	[Fact]
	public void DropsOrGoalReachingTheirTargetWin()
	{
		Begin(3);
		LevelInfo.level3Passed = false;
		// A drop count of 1 is enough for level 3 to be passed on the next frame.
		levels.level3[1].GetComponent<DropPlace>().drops = 1;
		Frames(1);
		Assert.True(LevelInfo.level3Passed && main.win_button.active);
		Begin(5);
		LevelInfo.level5Passed = false;
		// A goal of 3 is enough for level 5 to be passed on the next frame.
		levels.level5_goal = 3;
		Frames(1);
		Assert.True(LevelInfo.level5Passed);
	}

	[Fact]
	public void EndLevelLoadsTheNextLevelThenTheMenuAfterSix()
	{
		Begin(5, false);
		main.EndLevel();
		// Begin left time stopped, yet EndLevel from level 5 sets timeScale back to 1, moves to
		// level 6 and asks for scene 1.
		Assert.Equal((6, 1, 1f), (LevelInfo.level_id, Application.loadedLevel, Time.timeScale));
		main.EndLevel();
		// After level 6, EndLevel asks for scene 0 instead.
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void LoseRestoresTheGroundAndShowsTheLoseScreen()
	{
		Begin(1);
		float[] before = heights;
		MoveHook(-1);
		main.Dig(levels.level1[1]);
		main.Lose();
		Close(before, heights);
		// Lose undoes the dig through the recorded deforms, then empties the list.
		Assert.Equal((0, true, true), (LevelInfo.deforms.Count, main.GetComponent<Rigidbody>().isKinematic, main.loseScreen.active));
	}

	[Fact]
	public void GearTogglesBetweenNeutralAndThird()
	{
		Begin(1);
		main.Gear();
		Assert.Equal(3, main.GetComponent<Drivetrain>().gear);
		main.Gear();
		Assert.Equal(0, main.GetComponent<Drivetrain>().gear);
	}

	[Fact]
	public void AccelerateAndBrakeFollowTheirButtons()
	{
		Begin(1);
		main.OnAccelerationDown();
		main.OnBrakeDown();
		Assert.True(main.accel && main.brake);
		main.OnAccelerationUp();
		main.OnBrakeUp();
		Assert.False(main.accel || main.brake);
	}

	[Fact]
	public void FloorContainerKeepsItsYawAndHighlightFacesTheCamera()
	{
		Begin(6);
		Transform container = levels.level6[2].transform;
		Transform highlight = levels.level6[1].transform.GetChild(0).GetComponent<DropPlace>().highlight.transform;
		// The highlight is detached from its spot, so its rotation is not tied to the spot.
		Assert.Null(highlight.parent);
		container.rotation = Quaternion.Euler(10, 40, 20);
		Frames(1);
		// One frame clears the container's yaw and keeps its x and z angles.
		Assert.Equal(new Vector3(10, 0, 20), container.rotation.eulerAngles);
		Assert.Equal(Quaternion.LookRotation(highlight.position - Camera.main.transform.position), highlight.rotation);
	}

	[Fact]
	public void DeformerDigsAndRaisesTheGroundAndResetUndoesIt()
	{
		Begin(1, false);
		TerrainDeformer deformer = GameObject.Find("Terrain").GetComponent<TerrainDeformer>();
		float[] before = heights;
		// Lowers the ground within radius 4 of one point and raises it around another.
		deformer.DestroyTerrain(new Vector3(0, 1.8f, 0), 4, true);
		deformer.DestroyTerrain(new Vector3(25, 1.8f, 25), 4, false);
		float[] after = heights;
		// Index 544 is row 16, column 16 and index 816 is row 24, column 24; the corner sample at
		// index 0 lies outside both radii.
		Assert.True(after[544] < before[544] && after[816] > before[816] && after[0] == before[0]);
		Assert.Equal(2, LevelInfo.deforms.Count);
		deformer.Reset();
		// Reset applies the opposite of each recorded deform, newest first, so the heights return
		// to their start.
		Close(before, heights);
		Assert.Empty(LevelInfo.deforms);
	}
}
