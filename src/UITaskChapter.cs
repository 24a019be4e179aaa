/*
 * Shows the chapter list popup, building its entries a few at a time rather than all at once.
 * Awake records the scroll panel's position and clip range and reads how many chapters are open.
 * Update then calls RefreshCharpterInfo at most once per frame. Each call reuses or instantiates
 * up to three entries, names and places them, gives them chapter ids in reverse order and hooks
 * their click. It then fills the description and boss heads and advances the start index.
 * OnDisable puts the panel back where Awake found it. A click on an unlocked entry passes its
 * chapter id to UITaskLev and opens the level chooser.
 */
using UnityEngine;
using Assets.Script.Common;
using SanGuo.Common;
using System.Collections.Generic;

public class UITaskChapter : UIChildPopup
{
    public Transform m_itemParent;      //克隆的父节点
    public UILabel m_lbDesc;            //描述

    private int m_iStartIdx = 0;            //每次克隆子节点时 ，起点
    private bool m_bIsCloneFinish = false;  //所有子节点是否克隆完毕
    private int m_iOpenCharpterCount = 0;   //已开启的章节数

    public List<GameObject> m_goAllItems = new List<GameObject>();  //所有克隆的子节点

    /// <summary>
    /// Captured in Awake and written back in OnDisable, together with clipRectOri, so the list
    /// reopens unscrolled.
    /// </summary>
    Vector3 oriPanelPos = new Vector3();
    Vector4 clipRectOri = Vector4.one;      //记录Panel的clipRangeY初始值

    private bool m_bIsClonePartFinish = true; //是否已完成一次克隆


    /// <summary>
    /// m_itemParent's parent must carry a UIPanel. The open chapter count is read here only, so it
    /// bounds every later batch.
    /// </summary>
    void Awake()
    {
        oriPanelPos = m_itemParent.parent.GetComponent<UIPanel>().transform.localPosition;
        clipRectOri = m_itemParent.parent.GetComponent<UIPanel>().clipRange;
        UIDebug.LogError("oriPanelPos:" + oriPanelPos);
        UIDebug.LogError("clipRectOri:" + clipRectOri);

        m_iOpenCharpterCount = TaskManager.GetInst().GetCurTaskCharpterIdx(1);           //当前开启的章节数
    }

    /// <summary>
    /// The flag is cleared before the check and set again only at the end of RefreshCharpterInfo,
    /// so one batch runs per frame. With 7 open chapters, batches start at 0, 3 and 6; at 9 the
    /// else branch marks the list finished and the flag stays false.
    /// </summary>
    void Update()
    {
        if (m_bIsClonePartFinish)
        {
            m_bIsClonePartFinish = false;
            if (m_iStartIdx < m_iOpenCharpterCount && !m_bIsCloneFinish)    //未执行部分克隆的起点值小于已开启的总数 且所有子节点还有克隆完毕
            {
                RefreshCharpterInfo();      //执行克隆
            }
            else                                                            //执行完 便不再执行
            {
                m_bIsCloneFinish = true;
            }
        }
        
    }

    void Start()
    {

    }


    void OnEnable()
    {
        base.OnEnable();

    }

    /// <summary>
    /// Restores the panel clip and position saved in Awake.
    /// </summary>
    void OnDisable()
    {
        m_itemParent.parent.GetComponent<UIPanel>().clipRange = clipRectOri;
        m_itemParent.parent.GetComponent<UIPanel>().transform.localPosition = oriPanelPos;
    }

    /// <summary>
    /// Locked entries (UserData.bData false) only raise the ChapterInLock error; unlocked ones hand
    /// UserData.nData to UITaskLev before the level screen is shown.
    /// </summary>
    private void OnClickCharpter(GameObject gb)
    {
        if (!gb.GetComponent<CharpterItem>().UserData.bData)
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.ChapterInLock, DialogType.Error);
            return;
        }

        UITaskLev.SetLevInfo(gb.GetComponent<CharpterItem>().UserData.nData);
        UIManager.GetIns().ShowUI(GameUIType.Task_ChooseLev);
    }

    /// <summary>
    /// Handles one batch: entries m_iStartIdx+1 up to m_iStartIdx+3, capped at the open chapter
    /// count.
    /// </summary>
    void RefreshCharpterInfo()
    {

        UIGrid uiGrid = ((Transform)m_itemParent).gameObject.GetComponent<UIGrid>();
        uiGrid.sorted = true;

        // Example: start 3 with 7 open chapters gives i = 4, 5, 6; start 6 gives only i = 7.
        for (int i = m_iStartIdx + 1; i <= m_iOpenCharpterCount && i <= m_iStartIdx + 3; ++i)            //一次克隆三个节点
        {
            string path = "NewUIPrefab/Task/Items/Charpter";
            GameObject item;
            if (i < m_goAllItems.Count)                                                                 //所有子节点中第i个已存在
            {
                item = m_goAllItems[i];
            }
            else                                                                                        //若第i个不存在  
            {
                item = (GameObject)Instantiate(ResourceManager.GetIns().LoadCacheRes(path));            //则执行克隆
                m_goAllItems.Add(item);
            }

            item.transform.parent = m_itemParent;
            // Entries are stacked by cellHeight times i; the grid is also told to reposition at
            // the end of the batch.
            item.transform.localPosition = new Vector3(0, uiGrid.cellHeight * i, 0);                    //每个节点间的间距
            item.transform.localScale = Vector3.one;

            // Pads i to three digits, so 7 becomes "Charpter_007(Clone)" and 12 becomes
            // "Charpter_012(Clone)". With the grid's sorted flag, which orders children by name,
            // name order then matches numeric order. An i of four or more digits keeps its
            // previous name.
            if (i.ToString().Length == 1)
            {
                item.name = "Charpter_00" + i + "(Clone)";                                              //克隆子节点名字
            }
            else if (i.ToString().Length == 2)
            {
                item.name = "Charpter_0" + i + "(Clone)";                                               //克隆子节点名字
            }
            else if (i.ToString().Length == 3)
            {
                item.name = "Charpter_" + i + "(Clone)";                                               //克隆子节点名字
            }


            // Ids run in reverse: with 5 open chapters, i = 1 gives 1000101 + 5 * 10000 = 1050101,
            // and i = 5 gives 1010101.
            int iOpenCharpterID = 1000101 + (m_iOpenCharpterCount - i + 1) * 10000;           //章节ID

            // The IsChapterCanOpen result drives the button colouring of the whole entry.
            bool bIslocked = TaskManager.GetInst().IsChapterCanOpen(iOpenCharpterID);
            UIHelper.SetBtnEnableColorAll(item, bIslocked);
            item.GetComponent<CharpterItem>().InitCharpterItem(iOpenCharpterID, m_iOpenCharpterCount);              //ID， 当前已开启

            UIEventListener.Get(item).onClick += OnClickCharpter;

        }

        // Walks from the last stored entry back down to index m_iStartIdx, reading each entry's
        // chapter id from CharpterItem.UserData.nData.
        for (int i = m_goAllItems.Count; i > m_iStartIdx; i--)
        {
            CharpterItem gub = m_goAllItems[i - 1].GetComponent<CharpterItem>();
            TaskChapter info = TaskManager.GetInst().GetCharpterInfo(gub.UserData.nData);

            

            if (info != null)
            {
                // Overwritten on every pass, so the label ends with the description of the last
                // chapter visited, the entry at index m_iStartIdx.
                m_lbDesc.text = info.szDescribe;
                #region 显示章节boss
                // A boss id of -1 means no boss for that slot, and the matching head group is
                // hidden instead.
                if (info.nBoss1 != -1)
                {
                    NewCardInfo card = NewCardManager.GetInst().GetCard(info.nBoss1);
                    if (card != null)
                    {
                        ImageInfo icon = OldResourcesManger.GetInst().GetImage(card.mHeadID);

                        if (icon != null)
                        {
                            // The head sprite sits on a "head" child inside the "head1" group.
                            GameObject goChild = UIHelper.GetChildByName(m_goAllItems[i - 1], "head1", false, false);
                            goChild = UIHelper.GetChildByName(goChild, "head", false, false);
                            if (goChild != null)
                            {
                                UISprite iconImg = goChild.GetComponent<UISprite>();

                                string path = UIHelper.szHeadAtlasPath + icon.mHeadAtlas;
                                UIAtlas atlas = (UIAtlas)Resources.Load(path, typeof(UIAtlas));

                                if (iconImg != null)
                                {
                                    iconImg.atlas = atlas;
                                    iconImg.spriteName = icon.mImageName;
                                }
                            }
                        }
                    }
                }
                else
                {
                    GameObject go1 = UIHelper.GetChildByName(m_goAllItems[i - 1], "head1", false, false);

                    if (go1 != null)
                    {
                        go1.SetActive(false);
                    }
                }

                if (info.nBoss2 != -1)
                {
                    NewCardInfo card = NewCardManager.GetInst().GetCard(info.nBoss2);
                    if (card != null)
                    {
                        ImageInfo icon = OldResourcesManger.GetInst().GetImage(card.mHeadID);

                        if (icon != null)
                        {

                            GameObject goChild = UIHelper.GetChildByName(m_goAllItems[i - 1], "head2", false, false);
                            goChild = UIHelper.GetChildByName(goChild, "head", false, false);
                            if (goChild != null)
                            {
                                UISprite iconImg = goChild.GetComponent<UISprite>();

                                string path = UIHelper.szHeadAtlasPath + icon.mHeadAtlas;
                                UIAtlas atlas = (UIAtlas)Resources.Load(path, typeof(UIAtlas));

                                if (iconImg != null)
                                {
                                    iconImg.atlas = atlas;
                                    iconImg.spriteName = icon.mImageName;
                                }
                            }
                        }
                    }
                }
                else
                {
                    GameObject go1 = UIHelper.GetChildByName(m_goAllItems[i - 1], "head2", false, false);

                    if (go1 != null)
                    {
                        go1.SetActive(false);
                    }
                }

                if (info.nBoss3 != -1)
                {
                    NewCardInfo card = NewCardManager.GetInst().GetCard(info.nBoss3);
                    if (card != null)
                    {
                        ImageInfo icon = OldResourcesManger.GetInst().GetImage(card.mHeadID);

                        if (icon != null)
                        {
                            GameObject goChild = UIHelper.GetChildByName(m_goAllItems[i - 1], "head3", false, false);
                            goChild = UIHelper.GetChildByName(goChild, "head", false, false);
                            if (goChild != null)
                            {
                                UISprite iconImg = goChild.GetComponent<UISprite>();

                                string path = UIHelper.szHeadAtlasPath + icon.mHeadAtlas;
                                UIAtlas atlas = (UIAtlas)Resources.Load(path, typeof(UIAtlas));

                                if (iconImg != null)
                                {
                                    iconImg.atlas = atlas;
                                    iconImg.spriteName = icon.mImageName;
                                }
                            }
                        }
                    }
                }
                else
                {
                    GameObject go1 = UIHelper.GetChildByName(m_goAllItems[i - 1], "head3", false, false);

                    if (go1 != null)
                    {
                        go1.SetActive(false);
                    }
                }
                #endregion
            }
        }


        // Matches the batch size of three used in the first loop's bound.
        m_iStartIdx += 3;                   //起点增加3
        // Re-arms Update for the next batch.
        m_bIsClonePartFinish = true;        //部分克隆完成此处=true，只有这样Update循环中才会执行下一部分克隆
        uiGrid.repositionNow = true;

    }
}
