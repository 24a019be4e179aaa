/*
 * Builds a row or grid of award slots from a list of DialogAwardInfo and returns their names
 * joined by 、. Each slot comes from the DialogAwardItem prefab or from caller-supplied objects and
 * is filled through UIDialogAwardItem.InitContent. Lists of more than five awards go under the
 * scrollable grid, which lays them out at the end of the frame. Shorter lists sit directly under
 * this object at positions from GetItemPos.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIDialogAwardList : MonoBehaviour
{

    public GameObject[] styles;
    public GameObject btnClose;
    public UIDraggablePanel uiDrag;
    public UIGrid uiGrid;
    /// <summary>
    /// 横向显示时启用的滑动条
    /// </summary>
    public GameObject scrollBarHorizontal;
    public GameObject scrollBarVertical;
    private bool havePanel = false;
    private bool isShow = true;
    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(btnClose).onClick += ClickClose;
    }

    void OnEnable()
    {
        StartCoroutine(WaitForResetPosition());
    }

    /// <summary>
    /// havePanel is set before ClearUI runs, so ClearUI empties the container the new list will
    /// use. A null list still clears and then returns an empty string.
    /// </summary>
    public string SetAwardInfo(List<DialogAwardInfo> infoNew, int distance, float scale, AwardStyle style,List<GameObject> objLists = null,bool isHorizontal = false)
    {
        if (infoNew != null && infoNew.Count > 5)
        {
            havePanel = true;
        }
        else
        {
            havePanel = false;
        }
        ClearUI();

        if (infoNew == null)
            return string.Empty;
        //横向滑动
        if (isHorizontal)
        {
            // Horizontal mode lifts the grid to y 20, drags only along x and puts up to 100 items
            // on a line. Vertical mode drags along y with four per line.
            if (uiDrag)
            {
                uiGrid.transform.localPosition = new Vector3(uiGrid.transform.localPosition.x, 20f, uiGrid.transform.localPosition.z);
                uiDrag.scale = new Vector3(1f, 0f, 0f);
            }
            if (uiGrid)
            {
                uiGrid.maxPerLine = 100;
            }
        }
        else
        {
            if (uiDrag)
            {
                uiGrid.transform.localPosition = new Vector3(uiGrid.transform.localPosition.x, 0f, uiGrid.transform.localPosition.z);
                uiDrag.scale = new Vector3(0f, 1f, 0f);
            }
            if (uiGrid)
            {
                uiGrid.maxPerLine = 4;
            }
        }
        if (scrollBarHorizontal)
        {
            scrollBarHorizontal.SetActive(isHorizontal);
        }
        if (scrollBarVertical)
        {
            scrollBarVertical.SetActive(!isHorizontal);
        }
        UnityEngine.Object awardItem = null;
        if (objLists == null)
        {
          awardItem = Resources.Load("NewUIPrefab/DialogAwardItem");
        }
        GameObject tempObj = null;
        string output = string.Empty;
        for (int i = 0; i < infoNew.Count; i++)
        {
            if (objLists == null)
            {
                tempObj = (GameObject)Instantiate(awardItem);
            }
            else
            {
                // Caller objects are offset by one: award i uses objLists[i + 1] and entry 0 is
                // never used, so objLists needs at least Count + 1 entries.
                tempObj = objLists[i + 1];
            }
            
            isShow = tempObj.GetComponent<UIDialogAwardItem>().InitContent(infoNew[i], style);
            UIPanel panel = tempObj.GetComponent<UIPanel>();
            if (panel != null)
            {
                Destroy(panel);
            }
            if (havePanel && uiGrid != null)
            {
                tempObj.transform.parent = uiGrid.transform;
            }
            else
            {
                tempObj.transform.parent = this.transform;
                int k = i;
                // A hidden slot (InitContent returned false) takes the previous index's position,
                // so with distance 100 slot 2 lands on slot 1's x. Later slots keep their own
                // index, and RepeatCard style never shifts.
                if (style != AwardStyle.RepeatCard && isShow == false)
                {
                    k--;
                }
                tempObj.transform.localPosition = GetItemPos(k, infoNew.Count, distance, style);
            }
            tempObj.transform.localScale = new Vector3(scale, scale, scale);
            tempObj.name = "AwardItem(Clone)_" + i;
            // Names are joined like "A、B". An empty first name leaves output empty, so the next
            // name starts without a separator.
            if (output != string.Empty)
            {
                output += "、" + tempObj.GetComponent<UIDialogAwardItem>().mAwardDesc.text;
            }
            else
            {
                output += tempObj.GetComponent<UIDialogAwardItem>().mAwardDesc.text;
            }
        }
        // A coroutine cannot start on an inactive object. If this object is inactive, OnEnable
        // runs the same reposition once it is enabled.
        if (havePanel && gameObject.activeInHierarchy)
        {
            StartCoroutine(WaitForResetPosition());
        }
        UIHelper.DoByStyle(styles, style, scale, distance, infoNew.Count);
        return output;
    }

    IEnumerator WaitForResetPosition()
    {
        yield return new WaitForEndOfFrame();
        if (uiGrid)
        {
            uiGrid.Reposition();
        }
        if (uiDrag)
        {
            uiDrag.ResetPosition();
        }
    }

    /// <summary>
    /// Most styles centre the row: 3 items at distance 100 give startX = -100*2/2 = -100, so x is
    /// -100, 0 and 100. Integer division truncates, so 4 items at 75 give -225/2 = -112. None and
    /// VipWear start at -200 and Left at -130. Every slot gets y 13 and z -10.
    /// </summary>
    private Vector3 GetItemPos(int index, int listCount, int posDistance, AwardStyle style)
    {
        bool temp = true;
        if (style == AwardStyle.None || style == AwardStyle.Left || style == AwardStyle.VipWear)
            temp = false;
        int startX = 0;
        if (temp)
            startX = -posDistance * (listCount - 1) / 2;
        else
        {
            startX = -200;
        }
        if (style == AwardStyle.Left)
        {
            startX = -130;
        }
        return new Vector3(startX + posDistance * index, 13, -10);
    }

    /// <summary>
    /// Children named Style under this object are kept, and all style objects are hidden until
    /// DoByStyle shows the right one.
    /// </summary>
    private void ClearUI()
    {
        if (havePanel)
        {
            if (uiGrid.transform.childCount > 0)
            {
                for (int i = 0; i < uiGrid.transform.childCount; i++)
                {
                    Destroy(uiGrid.transform.GetChild(i).gameObject);
                }
            }
        }
        else
        {
            if (transform.childCount > 0)
            {
                for (int i = 0; i < transform.childCount; i++)
                {
                    if (transform.GetChild(i).name != "Style")
                        Destroy(transform.GetChild(i).gameObject);
                }
            }
        }
        for (int i = 0; i < styles.Length; i++)
        {
            styles[i].SetActive(false);
        }
    }
    private void ClickClose(GameObject obj)
    {
        UIEventListener.Get(btnClose).onClick -= ClickClose;
        Destroy(gameObject);
    }
}
