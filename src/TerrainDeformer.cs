using UnityEngine;

/// <summary>
/// Sits beside the Terrain and lowers (dig) or raises its heightmap around a world point. Each deform is
/// recorded in LevelInfo.deforms, which outlives scene loads, so that Reset can undo them all.
/// </summary>
public class TerrainDeformer : MonoBehaviour {

	// At the point, in fractions of the terrain's height; none at the radius.
	const float depth = 0.02f;

	public void DestroyTerrain(Vector3 position, float radius, bool dig)
	{
		Deform(position, radius, dig);
		LevelInfo.deforms.Add(new LevelInfo.Deform { position = position, radius = radius, dig = dig });
	}

	public void Reset()
	{
		// Newest first, each undone by its opposite.
		for(int i = LevelInfo.deforms.Count - 1; i >= 0; i--)
		{
			Deform(LevelInfo.deforms[i].position, LevelInfo.deforms[i].radius, !LevelInfo.deforms[i].dig);
		}
		LevelInfo.deforms.Clear();
	}

	void Deform(Vector3 position, float radius, bool dig)
	{
		TerrainData data = GetComponent<Terrain>().terrainData;
		int resolution = data.heightmapResolution;
		float[,] heights = data.GetHeights(0, 0, resolution, resolution);
		// The terrain's position is its corner.
		Vector3 local = position - transform.position;

		for(int y = 0; y < resolution; y++)
		{
			for(int x = 0; x < resolution; x++)
			{
				Vector3 sample = new Vector3(x * data.size.x / (resolution - 1), local.y, y * data.size.z / (resolution - 1));
				float distance = Vector3.Distance(sample, local);
				if(distance < radius)
				{
					heights[y, x] += (dig ? -depth : depth) * (1 - distance / radius);
				}
			}
		}
		data.SetHeights(0, 0, heights);
	}
}
