/*
 * Static state that lasts across scene loads: the current level number, a passed flag per level,
 * and recorded terrain deformations.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelInfo : MonoBehaviour {

	public static int level_id;
	public static bool level1Passed;
	public static bool level2Passed;
	public static bool level3Passed;
	public static bool level4Passed;
	public static bool level5Passed;
	public static bool level6Passed;
	public static bool started;
	
	/// <summary>
	/// One terrain edit, with its centre, its radius and whether it digs.
	/// </summary>
	public struct Deform
	{
		public Vector3 position;
		public float radius;
		public bool dig;
	}
	
	public static List<Deform> deforms = new List<Deform>();
}
