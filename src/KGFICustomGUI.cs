/*
 * Contract for a custom GUI panel supplying a name, header, icon and render call.
 */
using UnityEngine;

public interface KGFICustomGUI
{
    string GetName();
    string GetHeaderName();
    Texture2D GetIcon();
    void Render();
}
