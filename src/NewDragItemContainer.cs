using UnityEngine;
using Assets.Script.Item;
/// <summary>
/// 由编辑器 赋值 本身并无功能
/// </summary>
public class NewDragItemContainer : MonoBehaviour 
{
    /// <summary>
    /// Marker only; Drop looks for it to find the item held in a slot.
    /// </summary>
    public NewDragItemContainer()
    {
    }
}
