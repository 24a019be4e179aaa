/*
 * Spawns prefabToSpawn at this object's position and rotation through HierarchicalPrefabUtility on
 * the frame the left mouse button is released.
 */
using UnityEngine;

[AddComponentMenu("NestedPrefabSample/NestedPrefabSampleSpawner")]
public class NestedPrefabSampleSpawner : MonoBehaviour
{
	public GameObject prefabToSpawn;

	void Update ()
	{
		if (Input.GetMouseButtonUp(0))
		{
			// Use this instead of Instantiate().
			HierarchicalPrefabUtility.Instantiate(prefabToSpawn, transform.position, transform.rotation);
		}
	}
}
