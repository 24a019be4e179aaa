/*
 * Tracks which way the handbook's draggable panel has been pulled, using its horizontal offset.
 * Start finds the UIDraggablePanel above this object, its parent and the UIHandBook there, and
 * records the panel's starting position and clip range.
 */
using UnityEngine;
/// <summary>
/// FileName:UIHandBookDrag
/// Description:手指拖动列表面板的向左向右移动
/// </summary>
public class UIHandBookDrag : MonoBehaviour
{

    GameObject panelRoot;
    GameObject panelFirst;
    UIHandBook uiHandBook;
    UIDraggablePanel uiDrag;
    UIPanel uiPanel;
    PageEnum currentDrag;

    Vector3 startPos = Vector3.zero;
    Vector4 startRange = Vector4.zero;

    void Start()
    {
        if (this.panelFirst == null)
        {
            this.panelFirst = NGUITools.FindInParents<UIDraggablePanel>(gameObject).gameObject;
            this.panelRoot = this.panelFirst.transform.parent.gameObject;
            uiHandBook = this.panelRoot.GetComponent<UIHandBook>() as UIHandBook;
        }
        uiDrag = panelFirst.GetComponent<UIDraggablePanel>();
        uiPanel = panelFirst.GetComponent<UIPanel>();
        startPos = panelFirst.transform.localPosition;
        startRange = uiPanel.clipRange;
    }

    void OnDrag(Vector2 deltaPos)
    {
        // Offsets within -50 to 50 leave currentDrag at its last value.
        if (this.panelFirst.transform.localPosition.x < -50)
        {
            currentDrag = PageEnum.Left;
        }
        else if (this.panelFirst.transform.localPosition.x > 50)
        {
            currentDrag = PageEnum.Right;
        }
    }

    void OnPress(bool isPress)
    {
    }

    private void SetPosition(int num)
    {
        // Moves the panel to x = num and sets the clip center to -num, so the clipped window stays
        // over the same area while the content shifts.
        panelFirst.transform.localPosition = new Vector3(num, this.startPos.y, panelFirst.transform.localPosition.z);

        uiPanel.clipRange = new Vector4(-num, this.startRange.y, uiPanel.clipRange.z, uiPanel.clipRange.w);
    }
}
