/*
 * Builds the crane scene in code. It creates the crane with its components, the camera, the hook
 * objects, the UI objects, a terrain, and one GameObject array per level. Build stores these on
 * Main and LevelController. Level later reads the current level's array back, so Build must run
 * first. Make handles naming, parenting, local position and whether an object starts active.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the crane scene as its scene file would. The ground is 1.8 high; the hook hangs over it at x 0, z 5.
/// </summary>
public static class CraneScene
{
	// The heightmap is an asset, so like the engine's it outlives scene loads.
	static TerrainData ground;

	public static Main Build()
	{
		Engine.Clear();
		GameObject crane = Make("Crane", true);
		Main main = crane.AddComponent<Main>();
		LevelController levels = crane.AddComponent<LevelController>();
		crane.AddComponent<AudioSource>();
		crane.AddComponent<Rigidbody>();
		crane.AddComponent<Drivetrain>();
		GameObject camera = Make("Camera", true, crane);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		// View 3 is the bucket camera, which follows the hook holder's CameraDummy.
		main.cam_positions = new Vector3[] { new Vector3(0, 10, -20), new Vector3(20, 10, 5), new Vector3(0, 30, 5), new Vector3(0, 0, 0) };
		// Four zero rotations, one for each entry in cam_positions.
		main.cam_rotations = new Vector3[4];

		// HookHolder sits inside Body at local y 15, and Body sits inside the crane. hook_holder
		// gets the inner transform.
		main.hook_holder = Make("HookHolder", true, Make("Body", true, crane, 0, 15)).transform;
		Make("CameraDummy", true, main.hook_holder.gameObject, 0, -1);
		// Hook is a direct child of the crane, not of the holder.
		main.hook = Make("Hook", true, crane, 0, 14.36062f, 5).transform;
		main.bucket = Make("Bucket", true, main.hook.gameObject).transform;
		main.bucket.gameObject.AddComponent<Container>().min_y = 4;
		main.holder_slider = Make("HolderSlider", true).AddComponent<Slider>();
		main.bucket_slider = Make("BucketSlider", true).AddComponent<Slider>();
		main.crane_joystick = Make("Joystick", true).AddComponent<Joystick>();
		main.ambient = Make("Ambient", true);
		main.win_button = Make("WinButton", false);
		main.loseScreen = Make("LoseScreen", false);
		main.gameGUI.Add(Make("GameGUI", false));
		main.pauseGUI.Add(Make("PauseGUI", false));

		GameObject terrain = Make("Terrain", true, null, -50, 0, -50);
		terrain.tag = "terrain";
		// ground is static, so only the first Build creates heights. Later Builds reuse whatever
		// heights it holds by then.
		if(ground == null)
		{
			ground = new TerrainData();
			ground.size = new Vector3(100, 10, 100);
			int resolution = ground.heightmapResolution = 33;
			float[,] heights = new float[resolution, resolution];
			// A flat index walks all 33 × 33 = 1089 cells. For example, i = 34 gives row 34 / 33 =
			// 1 and column 34 % 33 = 1.
			for(int i = 0; i < heights.Length; i++)
			{
				// 0.18 of size.y 10 gives a height of 1.8.
				heights[i / resolution, i % resolution] = 0.18f;
			}
			ground.SetHeights(0, 0, heights);
		}
		terrain.AddComponent<Terrain>().terrainData = ground;
		terrain.AddComponent<TerrainDeformer>();
		// The terrain sits at x and z -50, so the box spans world x and z -50 to 50 and y 0 to
		// 1.8.
		Box(terrain, 100, 1.8f, 100).center = new Vector3(50, 0.9f, 50);

		// Index 0 of each level array is the mission and index 1 is the place. Drop levels add the
		// container at index 2.
		levels.level1 = DigLevel(1);
		levels.level2 = DropLevel(2, main.hook, false);
		// With floor false, index 1 comes from Place and already has a DropPlace.
		levels.level2[1].GetComponent<DropPlace>().raise_collider = true;
		levels.level3 = DropLevel(3, main.hook, false);
		levels.level4 = DigLevel(4);
		levels.level5 = DigLevel(5);
		levels.level6 = DropLevel(6, main.hook, true);
		return main;
	}

	// The loaded level's mission panel, dig or drop place, and container.
	public static GameObject[] Level(Main main)
	{
		// A level_id of 3 reads the field "level3". An id with no matching field makes GetField
		// return null, so GetValue throws.
		return (GameObject[])typeof(LevelController).GetField("level" + LevelInfo.level_id).GetValue(main.GetComponent<LevelController>());
	}

	static GameObject[] DigLevel(int level)
	{
		return new GameObject[] { Make("Mission" + level, false), Make("DigPlace" + level, false, null, 0, 1.8f, 5) };
	}

	// A container under the hook, over a drop place that needs it once. On the floor, a child spot named
	// like the container takes it.
	static GameObject[] DropLevel(int level, Transform hook, bool floor)
	{
		// The container is an inactive child of the hook, 3 below it.
		GameObject container = Make("Container" + level, false, hook.gameObject, 0, -3);
		container.tag = "Container";
		Box(container, 1, 1, 1);
		container.AddComponent<Container>().floor = floor;
		GameObject place = floor ? Make("DropPlace" + level, false, null, 0, 0, 5) : Place("DropPlace" + level, null, 5);
		if(floor)
		{
			place.AddComponent<DropPlace>().drops_needed = 1;
			// With a parent, Place makes an active child at local z 0.
			Place(container.name, place, 0).GetComponent<DropPlace>().floor = true;
		}
		return new GameObject[] { Make("Mission" + level, false), place, container };
	}

	static GameObject Place(string name, GameObject parent, float z)
	{
		// Only parented places start active.
		GameObject place = Make(name, parent != null, parent, 0, 0, z);
		Box(place, 3, 4, 3).isTrigger = true;
		DropPlace drop = place.AddComponent<DropPlace>();
		drop.drops_needed = 1;
		drop.highlight = Make("Highlight", true, place, 0, 3);
		return place;
	}

	static Collider Box(GameObject owner, float x, float y, float z)
	{
		Collider box = owner.AddComponent<Collider>();
		box.size = new Vector3(x, y, z);
		return box;
	}

	static GameObject Make(string name, bool active, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject made = new GameObject(name);
		made.transform.parent = parent?.transform;
		made.transform.localPosition = new Vector3(x, y, z);
		made.active = active;
		return made;
	}
}
