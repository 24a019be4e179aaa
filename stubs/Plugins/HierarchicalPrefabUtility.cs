// Stand-in for the nested-prefab add-on's utility: with no nested prefabs to resolve, it instantiates as Unity does.
using UnityEngine;

public static class HierarchicalPrefabUtility
{
    public static GameObject Instantiate(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        return (GameObject)Object.Instantiate(prefab, position, rotation);
    }
}
