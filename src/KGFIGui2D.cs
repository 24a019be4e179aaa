/*
 * Contract for 2D GUI renderers that expose a layer number alongside rendering.
 */
using UnityEngine;

public interface KGFIGui2D
{
    void RenderGUI();
    int GetLayer();
}
