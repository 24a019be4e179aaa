/*
 * Lets the user drag a horizontal row of child objects and pick one by clicking. Awake hooks NGUI
 * press and click events onto every child. While a child is pressed, Update shifts all children by
 * each frame's change in mouse x. A release after a drag makes CheckRollBack queue a slide of
 * rollBackCount frames, which Update plays before it reads input again. Clicks that do not end a
 * drag go to OnSelect, which reports the child through onSelect and remembers it.
 */
using System;
using UnityEngine;

/// <summary>
// 通用滑动控件（单滑）脚本：将此脚本挂在子物体节点（Bg下）（仿真头像排列是UIGrid）
/// </summary>
public class UIActivitiesDragItem : MonoBehaviour {
    // 选中某子物体回调
    public VoidSelectChild onSelect;
    // 可选中的范围最小值（滑动节点的localPosition.X小于这个值，就不会再向左滑动了）
    public int minX = -200;
    // 可选中的范围最大值（滑动节点的localPosition.X大于这个值，就不会再紧邻初始状态向右滑动了）
    public int maxX = 220;
    // 子物体宽度
    public int childWidth = 100;
    // 子物体间隔距离
    public int childDis = 2;
    // 所有子物体
    private GameObject[] childList;
    // 当前按下的位置
    Vector2 mouseDownPosition = new Vector2(0, 0);
    // 当前被选择的子物体
    GameObject selectGameObject;
    // 开始检测到鼠标按下
    private bool mouseIsDown = false;
    // 开始检测到鼠标移动了
    private bool mouseIsMove = false;
    // 检测到不需要回滚或者在回滚时点击（防止在回滚时点击子物体成功，导致当前被选择的子物体直DragPanel中心相差距离）
    private bool isMouseLaw = false;
    // 开始检测到滑动距离
    private int mouseMoveDistance = 0;
    // 鼠标移动步数（速度）
    int moveSteep = 0;
    // 检查是否需要向右回滚（初始状态向右滑动不许超过ChildWidth/2）
    private bool isCheckLeftBack = true;
    // 回滚的帧数
    int rollBackFrame = 0;
    // 回滚的帧数总数
    public int rollBackCount = 10;
    // 一共需要的回滚步数
    int rollBackSteep;

    /// <summary>
    /// Needs at least one child, because the first and last children are read unconditionally. If
    /// the last child sits left of maxX, maxX becomes its x plus childWidth; for example, x 100
    /// with width 100 gives 200 instead of 220.
    /// </summary>
    void Awake()
    {
        // 初始化子物体
        int childCount = this.transform.childCount;
        childList = new GameObject[childCount];
        GameObject child = null;
        for (int i = 0; i < childCount; i++)
        {
            child = this.transform.GetChild(i).gameObject;
            childList[i] = child;
            UIEventListener.Get(child).onClick = OnClickChild;
            UIEventListener.Get(child).onPress = OnPressChild;
        }
        selectGameObject = childList[0];
        // 初始化数据
        GameObject lastChild = childList[childList.Length - 1];
        if (lastChild.transform.localPosition.x < maxX)
        {
            maxX = Convert.ToInt32(lastChild.transform.localPosition.x + childWidth);
        }
    }

    void OnEnable()
    {
        mouseIsDown = false;
        mouseIsMove = false;
        OnSelect(selectGameObject);
    }

    // 点击子物体
    void OnClickChild(GameObject go)
    {
        // A drag sets isMouseLaw, so the click that ends it is consumed here instead of changing
        // the selection.
        if (isMouseLaw)
        {
            isMouseLaw = false;
            return;
        }
        OnSelect(go);
    }

    void Update()
    {
        // While a roll-back runs, the row moves rollBackSteep per frame and input is not read.
        if (rollBackFrame > 0)
        {
            UpdateChildPos(rollBackSteep);
            --rollBackFrame;
            return;
        }
        if (mouseIsDown && mouseDownPosition.x != Input.mousePosition.x)
        {
            mouseIsMove = true;
            mouseMoveDistance = Convert.ToInt32(Input.mousePosition.x - mouseDownPosition.x);
            isMouseLaw = true;
        }
        else
        {
            mouseIsMove = false;
            mouseMoveDistance = 0;
        }

        if (mouseIsDown && !mouseIsMove) return;
        if (!mouseIsDown && moveSteep == 0) return;

        if (!mouseIsDown)
        {
            // Without a press, moveSteep decays by one toward 0 before it is applied; for example,
            // 3 moves the row 2, then 1, then stops.
            if (moveSteep > 0)
                moveSteep -= 1;
            else
                moveSteep += 1;

            if (moveSteep == 0) return;
        }
        else
        {
            // Resetting the base each frame makes moveSteep the change since the last frame, not
            // since the press.
            mouseDownPosition.x = Input.mousePosition.x;
            moveSteep = mouseMoveDistance;
        }

        // 碰到底时无法在左滑动
        GameObject firstChild = childList[0];
        GameObject lastChild = childList[childList.Length - 1];
        // Only movement toward the edge that has been passed is blocked; moving back the other way
        // is still allowed.
        if (lastChild.transform.localPosition.x < minX && moveSteep < 0)
            return;
        // 碰到初始位置时无法再右滑动
        if (firstChild.transform.localPosition.x > maxX && moveSteep > 0)
            return;

        UpdateChildPos(moveSteep);
    }
    // 鼠标按下和鼠标抬起
    void OnPressChild(GameObject go, bool bo)
    {
        if (bo)
        {
            isMouseLaw = false;
            mouseIsDown = true;
            mouseDownPosition.x = Input.mousePosition.x;
            mouseDownPosition.y = Input.mousePosition.y;
        }
        else
        {
            mouseIsDown = false;
            mouseDownPosition.x = 0;
            mouseDownPosition.y = 0;
            if (isMouseLaw)
            {
                CheckRollBack();
            }
        }
    }
    
    // 检测是否需要左滑动回滚
    private void CheckRollBack()
    {
        if (rollBackFrame > 0) return;

        GameObject firstChild = childList[0];
        GameObject lastChild = childList[childList.Length - 1];
        int vs = 0;
        
        // 左滑动
        if (firstChild.transform.localPosition.x > minX)
        {
            vs = -Convert.ToInt32(firstChild.transform.localPosition.x - minX);
        }
        // 右滑动
        else if (lastChild.transform.localPosition.x < maxX)
        {
            vs = Convert.ToInt32(maxX - lastChild.transform.localPosition.x);
        }
        // Integer division truncates: vs -235 over 10 frames gives -23 per frame, ending 5 short.
        // If neither edge test matched, vs is 0 but the countdown still runs, so input is ignored
        // for rollBackCount frames.
        rollBackSteep = Convert.ToInt32(vs / rollBackCount);
        rollBackFrame = rollBackCount;
        moveSteep = 0;
    }
    // 更新子物体坐标
    void UpdateChildPos(int steep)
    {
        foreach (GameObject child in childList)
        {
            child.transform.localPosition = new Vector3(child.transform.localPosition.x + steep,
                child.transform.localPosition.y, child.transform.localPosition.z);
        }
    }
    // 设置选中项
    public void SetSelectChild()
    {

    }
    // 选中子物体
    void OnSelect(GameObject obj)
    {
        // The callback runs before selectGameObject changes, so the field still holds the previous
        // selection while the callback runs.
        if (onSelect != null)
            onSelect(obj);
        selectGameObject = obj;
    }
    
    public delegate void VoidSelectChild(GameObject go);
}
