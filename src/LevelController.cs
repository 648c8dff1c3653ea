/*
 * Enables the scene objects for the chosen level and declares a win when a goal counter reaches
 * its target. Main.Start calls the LevelN method that matches LevelInfo.level_id, and each one
 * sets every object in its array active. Update compares the six goal counters with fixed targets
 * every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelController : MonoBehaviour {

	/// <summary>
	/// Each array holds the objects shown for one level, and Main.Pause hides element 0 of every
	/// array on resume.
	/// </summary>
	public GameObject[] level1;
	public GameObject[] level2;
	public GameObject[] level3;
	public GameObject[] level4;
	public GameObject[] level5;
	public GameObject[] level6;
	public Text mission_goal;
	public int level1_goal;
	public int level2_goal;
	public int level3_goal;
	public int level4_goal;
	public int level5_goal;
	public int level6_goal;

	public void Level1()
	{
		foreach(GameObject level in level1)
		{
			level.active = true;
		}
	}

	public void Level2()
	{
		foreach(GameObject level in level2)
		{
			level.active = true;
		}
	}

	public void Level3()
	{
		foreach(GameObject level in level3)
		{
			level.active = true;
		}
	}

	public void Level4()
	{
		foreach(GameObject level in level4)
		{
			level.active = true;
		}
	}

	public void Level5()
	{
		foreach(GameObject level in level5)
		{
			level.active = true;
		}
	}

	public void Level6()
	{
		foreach(GameObject level in level6)
		{
			level.active = true;
		}
	}

	void Update()
	{
		// Any single counter reaching its target triggers Win, whichever level is loaded; for
		// example, level2_goal reaching 3 wins.
		if(level1_goal == 1 || level2_goal == 3 || level3_goal == 1 ||
		   level4_goal == 5 || level5_goal == 3 || level6_goal == 2)
		{
			// Needs a Main component on this same GameObject.
			gameObject.GetComponent<Main>().Win();
		}
	}
}
