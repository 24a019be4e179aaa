/*
 * Popup that lists the notices. On Start and on each enable it builds or reuses NoticeItem
 * instances under gridObj, one per NoticeInfo, and hides any spares. It then stacks the items by
 * their measured heights and wires the enter-game button to ContinueLead. On the first Update
 * after enabling it asks the draggable panel to reset its position again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 公告界面
/// </summary>
public class NoticeUI : UIPopupBase
{
    //拖拽的组件
    public UIDraggablePanel mDraggablePanel;
    //拖拽的容器
    public GameObject dragObj;
    //存放公告item的容器
    public GameObject gridObj;

    public CUIButtonMessage m_BtnEnterGame;

    //公告信息链表
    private List<NoticeInfo> infoList;
    //预制体链表
    List<GameObject> GObjList = new List<GameObject>();
    bool isStart = false;

    void Start()
    {
        InitData();
    }

    /// <summary>
    /// 加载文件中的数据
    /// </summary>
    void InitData()
    {
        //获取公告文本链表
        infoList = NoticeManager.GetInstance().GetNoticeInfo();

        for (int i = 0; i < infoList.Count; i++)
        {
            GameObject obj = null;
            //判断是否有预制体,没有则创建预制体
            if (i >= GObjList.Count)
            {
                obj = GameObject.Instantiate(Resources.Load("NewUIPrefab/NoticeItem")) as GameObject;
                GObjList.Add(obj);
            }
            else
            {
                obj = GObjList[i];
                obj.SetActive(true);
            }
            obj.transform.parent = gridObj.transform;
            // Zeroed so that the stacking below starts from y = 0.
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.GetComponent<NoticeUIItem>().InitInfo(infoList[i]);
        }
        for (int i = infoList.Count; i < GObjList.Count; i++)
        {
            GObjList[i].SetActive(false);
        }

        RepositionBySelfScale();
        mDraggablePanel.m_bIsResetPositionNow = true;
        m_BtnEnterGame.Finish = NoticeManager.GetInstance().ContinueLead;
    }

    /// <summary>
    /// 按照各个NoticeUIItem里的scale重新排列位置
    /// </summary>
    private void RepositionBySelfScale()
    {
        Transform tranParent = gridObj.transform;
        float fDis = 0f;
        for (int i = 0; i < tranParent.childCount; ++i)
        {
            Transform tranChild = tranParent.GetChild(i);
            if (!tranChild.gameObject.activeSelf)
                continue;
            // The first active child sets the starting offset; after that each child is placed at
            // −fDis, so heights of 100 and 80 give y = 0, −100 and −180.
            if (0f == fDis)
                fDis = tranChild.localPosition.y;
            tranChild.localPosition = new Vector3(tranChild.localPosition.x,-fDis,0f);
            NoticeUIItem noticeUIItem = tranChild.GetComponent<NoticeUIItem>();
            if (null != noticeUIItem)
                fDis += noticeUIItem.m_Vec2SelfLocalScale.y;
        }
        // Updates the scrollbars of the draggable panel found among this object's parents.
        UIDraggablePanel dp = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
        if (dp != null)
        {
            dp.UpdateScrollbars(true);
        }
    }

    /// <summary>
    /// OnEnable also runs before Start on the first activation, so InitData runs twice on that
    /// first show.
    /// </summary>
    void OnEnable()
    {
        //更新数据
        InitData();
	    isStart = true;
    }
    void Update()
    {
        if (isStart)
        {
			mDraggablePanel.m_bIsResetPositionNow = true;
			isStart = false;
        }
        
    }
}
