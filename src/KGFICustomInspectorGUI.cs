/*
 * Contract for drawing inspector GUI for an object, with a flag for prefabs.
 */
using UnityEngine;

public interface KGFICustomInspectorGUI
{
    void DrawInspectorGUI(object theObject, bool theIsPrefab);
}
