using UnityEngine;

/// <summary>
/// Keeps the baked lightmap index of each renderer under the map and gives it back once the map's
/// prefabs are in place.
/// </summary>
public class LightmapBuilder : MonoBehaviour
{
	public Renderer[] renderers = new Renderer[0];
	public int[] lightmapIndexes = new int[0];

	public void Restore()
	{
		for (int i = 0; i < renderers.Length; i++)
		{
			renderers[i].lightmapIndex = lightmapIndexes[i];
		}
	}
}
