/*
 * Holds references to a draggable camera, table and viewport.
 */
using UnityEngine;
/// <summary>
/// 主要是配合里面那个表格组件工作，比如动态表格和拉动距离GameObject
/// </summary>
public class UIListCamera : MonoBehaviour
{
    public UIDraggableCamera mCarmera;
    public UITable mTable;
	public UIViewport mView;
}
