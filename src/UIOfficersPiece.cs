/*
 * Shows a paged list of hero cards for which role-piece items are held; each card has three
 * pieces, tian, di and ren. OnEnable builds a fixed pool of PageMaxNum row prefabs once, and
 * ShowPageItem refills the pool for a page taken from OfficersManger.GetPieceCard, again after
 * every drag. A row's piece button checks that all three pieces are held and asks OfficersManger
 * to combine them; the result arrives as a UIMsg_HeroOfficersPiece event that starts a
 * UIOfficersEffect. The change button picks the most-held and least-held pieces, asks for
 * confirmation in a dialog, then requests the change, and the UIMsg_OfficersChangeClip reply
 * refreshes the current page. StartPlayEffect, OnPlayComplete and OnEffectEnd form an iTween chain
 * that ends by refreshing the piece panel and showing an award dialog.
 */
using Assets.Script.Bag;
using Assets.Script.Item;
using CardGame.Enums;
using SanGuo.Common;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 武将碎片界面
/// </summary>
public class UIOfficersPiece : MonoBehaviour
{
    /// <summary>
    /// 碎片按钮
    /// </summary>
    public GameObject mBtnPiece;

    /// <summary>
    /// 返回按钮
    /// </summary>
    public GameObject mBtnBack;

    /// <summary>
    /// 出售按钮
    /// </summary>
    public GameObject mBtnSell;

    /// <summary>
    /// 底部节点
    /// </summary>
    public GameObject mBottomObject;


    /// <summary>
    /// 页码
    /// </summary>
    public UILabel mLblPage;

    /// <summary>
    /// 碎片总数
    /// </summary>
    public UILabel mLblNum;

    /// <summary>
    /// 左右面板
    /// </summary>
    public GameObject mSpritePiece;

    /// <summary>
    /// 左边界面节点
    /// </summary>
    public GameObject mSpriteList;

    /// <summary>
    /// Grid节点
    /// </summary>
    public UIGrid mUIGrid;

    /// <summary>
    /// 武将显示面板
    /// </summary>
    public UIDraggablePanel mUIPanelHero;

    /// <summary>
    /// 天碎片
    /// </summary>
    public GameObject mObjectTian;

    /// <summary>
    /// 地碎片
    /// </summary>
    public GameObject mObjectDi;

    /// <summary>
    /// 人碎片
    /// </summary>
    public GameObject mObjectRen;

    /// <summary>
    /// 天碎片数量
    /// </summary>
    public UILabel mLblTianCount;

    /// <summary>
    /// 地碎片数量
    /// </summary>
    public UILabel mLblDiCount;

    /// <summary>
    /// 人碎片数量
    /// </summary>
    public UILabel mLblRenCount;

    /// <summary>
    /// 姓名
    /// </summary>
    public List<UILabel> mLblNameList = new List<UILabel>();

    public UIScrollBar mScrollBar;

    /// <summary>
    /// 获得武将特效
    /// </summary>
    public GameObject mEffectObject;

    /// <summary>
    /// Drawn by ShowHeroImg; when it is unassigned, the hero image is simply not shown.
    /// </summary>
    public UITexture mHeroTexture;

    /// <summary>
    /// 武将体
    /// </summary>
    public GameObject mHeroImg;

    /// <summary>
    /// 列表项
    /// </summary>
    private List<GameObject> mHeroItemList = new List<GameObject>();

    /// <summary>
    /// 选中卡牌ID
    /// </summary>
    private NewCardInfo mSelectCardInfo;

    /// <summary>
    /// Id returned by ShowClientError for the confirm dialog; OnDialogSelectChange compares against
    /// it to ignore answers from other dialogs.
    /// </summary>
    private int mChangeDialogIndex = 0;

    /// <summary>
    /// Index 0, 1 or 2 (tian, di, ren) of the least-held piece other than the max; -1 means not yet
    /// chosen during the scan.
    /// </summary>
    private int mMinIndex = -1;

    /// <summary>
    /// Index of the most-held piece. It is not reset before each scan, so on a tie the previous
    /// choice is kept when it is among the tied pieces.
    /// </summary>
    private int mMaxIndex = 0;

    /// <summary>
    /// Card id of the row whose change button was pressed; GetClipID reads it when the dialog is
    /// confirmed, after the click handler has returned.
    /// </summary>
    private int mChangeCard;

    public static int PageWidth = 620;

    /// <summary>
    /// Both the number of pooled row objects and the number of cards per page, so a page can never
    /// need more rows than the pool holds.
    /// </summary>
    private static int PageMaxNum = GameCommonData.ITEMCOUNT_PERPAGE;

    /// <summary>
    /// 地碎片
    /// </summary>
    private ItemInfo mDiItem;

    /// <summary>
    /// 人碎片
    /// </summary>
    private ItemInfo mRenItem;

    /// <summary>
    /// 天碎片
    /// </summary>
    private ItemInfo mTianItem;

    /// <summary>
    /// True from StartPlayEffect until OnEffectEnd; OnClickPiecc returns at once while it is set.
    /// </summary>
    private bool mEffectIsPalying;

    /// <summary>
    /// Temporary clones of the three piece icons that are moved during the animation;
    /// OnPlayComplete destroys them.
    /// </summary>
    private GameObject mEffectTian;

    private GameObject mEffectDi;

    private GameObject mEffectRen;


    /// <summary>
    /// 条目容器
    /// </summary>
    private List<GameObject> mUIGridItemList = new List<GameObject>();

    /// <summary>
    /// The two registrations here must stay paired with the unregistrations in OnDestroy so that a
    /// destroyed panel receives no events.
    /// </summary>
    private void Awake()
    {
        // After each drag, OnDragFinished reloads the page the panel reports.
        mUIPanelHero.onDragFinished = OnDragFinished;
        AddEventListener();
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_HeroOfficersPiece, OnOfficersPiece);
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_OfficersChangeClip, OnOfficersChange);
    }

    private void OnDestroy()
    {
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_HeroOfficersPiece, OnOfficersPiece);
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_OfficersChangeClip, OnOfficersChange);
    }

    /// <summary>
    /// 添加监听
    /// </summary>
    private void AddEventListener()
    {
        UIEventListener.Get(mBtnPiece).onClick = OnClickPiecc;
        UIEventListener.Get(mBtnBack).onClick = OnClickBack;
        UIEventListener.Get(mBtnSell).onClick = OnClickSell;
        // The sell button starts hidden; its handler only reports the function as not opened.
        mBtnSell.SetActive(false);
    }

    /// <summary>
    /// Every enable returns to page 1 in list view, but CreateItemList builds the pool only on the
    /// first call.
    /// </summary>
    private void OnEnable()
    {
        CreateItemList();
        ShowPageItem(1);
        mSpriteList.SetActive(true);
        mSpritePiece.SetActive(false);
    }

    private void CreateItemList()
    {
        // A non-empty pool means the rows already exist; later enables reuse them.
        if (mHeroItemList.Count != 0)
        {
            return;
        }

        if (mUIGrid == null)
        {
            CreateUIGrid();
        }

        var prefab = Resources.Load("NewUIPrefab/Piece_Item");
        UIDragPanelContents content = null;
        GameObject cloneGameObject = null;
        // Each clone is parented under the grid at its origin and given a UIDragPanelContents
        // pointing at mUIPanelHero, so dragging a row drags the whole panel.
        for (var i = 0; i < PageMaxNum; i++)
        {
            cloneGameObject = (GameObject)Instantiate(prefab);
            cloneGameObject.transform.parent = mUIGrid.transform;
            cloneGameObject.transform.localPosition = Vector3.zero;
            cloneGameObject.transform.localScale = Vector3.one;
            mHeroItemList.Add(cloneGameObject);
            content = cloneGameObject.GetComponent<UIDragPanelContents>();
            if (content == null)
                content = cloneGameObject.AddComponent<UIDragPanelContents>();
            content.draggablePanel = mUIPanelHero;
            content.draggablePanel.relativePositionOnReset = new Vector2(0.5f, 0);
        }
        // The grid lays its children out, and the panel resets its position, on their next update
        // rather than immediately.
        mUIGrid.repositionNow = true;
        mUIPanelHero.m_bIsResetPositionNow = true;
    }

    /// <summary>
    /// 点击碎片
    /// </summary>
    /// <param name="go"></param>
    private void OnClickPiecc(GameObject go)
    {
        if (mEffectIsPalying)
            return;
        // The pieces are checked in the order tian, di, ren, and only the first missing one is
        // reported.
        if (mTianItem == null || mTianItem.getCount() <= 0)
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.LackPieceSky);
            return;
        }

        if (mDiItem == null || mDiItem.getCount() <= 0)
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.LackPieceLand);
            return;
        }

        if (mRenItem == null || mRenItem.getCount() <= 0)
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.LackPiecePerson);
            return;
        }
        // mSelectCardInfo must already be set by OnClickHero. The reply arrives later through
        // OnOfficersPiece.
        OfficersManger.GetInstance().RequestPiece(mSelectCardInfo.mCardID);
    }

    private void OnEffectPlayEnd()
    {
        mEffectObject.SetActive(false);
    }

    /// <summary>
    /// 点击返回
    /// </summary>
    /// <param name="go"></param>
    private void OnClickBack(GameObject go)
    {
        // Restores list view and reloads the panel's current page, since piece counts may have
        // changed while the piece view was open.
        mSpriteList.SetActive(true);
        mSpritePiece.SetActive(false);
        mBottomObject.SetActive(true);
        if (mUIPanelHero != null)
        {
            ShowPageItem(mUIPanelHero.CurrentPage);
        }
        else
        {
            ShowPageItem(1);
        }
    }

    /// <summary>
    /// 出售武将
    /// </summary>
    /// <param name="go"></param>
    private void OnClickSell(GameObject go)
    {
        UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.FunctionNotOpened);
    }

    /// <summary>
    /// 点击武将
    /// </summary>
    /// <param name="go"></param>
    private void OnClickHero(GameObject go)
    {
        // The row's own check shows PieceNotEnough and returns false if any piece is missing, so a
        // failed click shows one error here and the rest of the method does not run.
        if (NGUITools.FindInParents<UIOfficersPieceGridItem>(go).BoolIsCanClickButtonPiece(true))
        {
            // The card id was stored on the button by AddUserData in ShowPageItem.
            var nID = go.GetComponent<UIUserData>().nData;
            mSelectCardInfo = NewCardManager.GetInst().GetCard(nID);
            mTianItem = ItemManager.getInstance().getItem(OfficersManger.GetInstance().GetTianIDByCardID(mSelectCardInfo.mCardID));
            mDiItem = ItemManager.getInstance().getItem(OfficersManger.GetInstance().GetDiIDByCardID(mSelectCardInfo.mCardID));
            mRenItem = ItemManager.getInstance().getItem(OfficersManger.GetInstance().GetRenIDByCardID(mSelectCardInfo.mCardID));
            // The three items just loaded are checked again by OnClickPiecc, which then sends the
            // combine request.
            OnClickPiecc(null);
        }
    }

    /// <summary>
    /// 点击转换按钮
    /// </summary>
    /// <param name="go"></param>
    private void OnClickChange(GameObject go)
    {
        // Passes only if at least one of the three pieces has a count of 4 or more.
        if (NGUITools.FindInParents<UIOfficersPieceGridItem>(go).BoolIsCanClickButtonChange(true))
        {
            mChangeCard = go.GetComponent<UIUserData>().nData;
            var tian = ItemManager.getInstance().getItem(OfficersManger.GetInstance().GetTianIDByCardID(mChangeCard));
            var di = ItemManager.getInstance().getItem(OfficersManger.GetInstance().GetDiIDByCardID(mChangeCard));
            var ren = ItemManager.getInstance().getItem(OfficersManger.GetInstance().GetRenIDByCardID(mChangeCard));
            var list = new ItemInfo[] { tian, di, ren };

            mMinIndex = -1;
            // Example: tian 2, di 7, ren 4 gives mMaxIndex 1. The next loop skips index 1 and
            // compares 2 with 4, giving mMinIndex 0. The dialog then names di as the max and tian
            // as the min.
            for (int i = 0; i < 3; ++i)
            {
                if (GetItemCount(list[mMaxIndex]) < GetItemCount(list[i])) mMaxIndex = i;
            }

            for (int i = 0; i < 3; ++i)
            {
                if (i == mMaxIndex) continue;
                // Taking the first non-max index when mMinIndex is -1, together with the strict
                // greater-than, keeps the earliest index among tied minimums.
                if (mMinIndex == -1 || GetItemCount(list[mMinIndex]) > GetItemCount(list[i])) mMinIndex = i;
            }

            // Labels are looked up by adding the index to a base code, so their order must match
            // the tian, di, ren index order used here.
            string maxstr = UIHelper.GetString((ErrCodeEnum)(200170 + mMaxIndex));
            string minstr = UIHelper.GetString((ErrCodeEnum)(200170 + mMinIndex));
            mChangeDialogIndex = UIPopupErrorManager.GetInst().ShowClientError(UIHelper.GetString(ErrCodeEnum.SureConvert, maxstr, minstr), DialogType.AskAbout);
            UIPopupErrorManager.GetInst().RegisterOnDialogSelect(OnDialogSelectChange);
        }
    }

    private void OnDialogSelectChange(int index, SelectType selectType)
    {
        // Whatever the answer, the handler unregisters only for its own dialog, so other dialogs'
        // selections leave it in place.
        if (mChangeDialogIndex == index)
        {
            UIPopupErrorManager.GetInst().RemoveOnDialogSelect(OnDialogSelectChange);
            if (selectType == SelectType.Enter)
            {
                // The most-held piece's item id is passed first and the least-held second.
                OfficersManger.GetInstance().RequestChangeClip(GetClipID(mMaxIndex), GetClipID(mMinIndex));
            }
        }
    }

    
    /// <summary>
    /// Maps 0, 1 and 2 to the tian, di and ren item ids of mChangeCard; any other index, such as an
    /// unset -1, gives 0.
    /// </summary>
    private int GetClipID(int index)
    {
        var id = 0;
        switch (index)
        {
            case 0:
                id = OfficersManger.GetInstance().GetTianIDByCardID(mChangeCard);
                break;
            case 1:
                id = OfficersManger.GetInstance().GetDiIDByCardID(mChangeCard);
                break;
            case 2:
                id = OfficersManger.GetInstance().GetRenIDByCardID(mChangeCard);
                break;
            default:
                return 0;
        }
        return id;
    }

    /// <summary>
    /// Treats a missing item as a count of 0. It is public because UIOfficersPieceGridItem uses it
    /// for its change check.
    /// </summary>
    public int GetItemCount(ItemInfo info)
    {
        if (info != null) return info.getCount();
        else return 0;
    }

    private void OnOfficersPiece(MsgEventParam param)
    {
        // errorCode 0 is success; any other value is cast to ErrCodeEnum and shown as a client
        // error.
        CombinePiecesCardRequestInfo info = (CombinePiecesCardRequestInfo)param.objParam;
        if (info.errorCode == 0)
        {
            mEffectObject.SetActive(true);
            // The effect is given the instance id of the newly obtained card, as read from
            // NewBagManager, and its onPlayEnd hides the effect object again.
            mEffectObject.GetComponent<UIOfficersEffect>().InitControls(NewBagManager.getInstance().m_iNewCardInstanceID);
            mEffectObject.GetComponent<UIOfficersEffect>().onPlayEnd = OnEffectPlayEnd;
        }
        else
        {
            UIPopupErrorManager.GetInst().ShowClientError((ErrCodeEnum)info.errorCode);
        }
    }

    private void OnOfficersChange(MsgEventParam param)
    {
        ChangePiecesCardRequestInfo info = (ChangePiecesCardRequestInfo)param.objParam;
        if (info.errorCode == 0)
        {
            // A successful change only redraws the current page so the rows show the new counts.
            ShowPageItem(mUIPanelHero.CurrentPage);
        }
        else
        {
            UIPopupErrorManager.GetInst().ShowClientError((ErrCodeEnum)info.errorCode);
        }
    }

    /// <summary>
    /// 拖动完成回调
    /// </summary>
    /// <param name="dragonMode"></param>
    /// <param name="page"></param>
    private void OnDragFinished(UIDraggablePanel.DragonMode dragonMode, int page)
    {
        // The page reported by the panel is filled first; then the panel's back call matching the
        // drag direction runs.
        ShowPageItem(page);
        if (dragonMode == UIDraggablePanel.DragonMode.Left)
        {
            mUIPanelHero.RightBack();
        }
        else if (dragonMode == UIDraggablePanel.DragonMode.Right)
        {
            mUIPanelHero.LeftBack();
        }
    }

    /// <summary>
    /// 显示页面
    /// </summary>
    /// <param name="page"></param>
    private void ShowPageItem(int page)
    {
        // Every pooled row is hidden first, then the first count rows are shown in order, so rows
        // beyond the page's card count stay hidden. This relies on GetRangeCount never exceeding
        // PageMaxNum, the pool size.
        ActivetroyItemList();
        List<int> list = GetPageList(page);
        int count = list.Count;
        GameObject cloneGameObject = null;
        int cardid = 0;
        for (int i = 0; i < count; i++)
        {
            cardid = list[i];
            cloneGameObject = mHeroItemList[i];
            cloneGameObject.SetActive(true);
            var uiItem = cloneGameObject.GetComponent<UIOfficersPieceGridItem>();
            uiItem.SetContent(cardid);

            // Handlers and card ids are rebound on every refresh because the same pooled buttons
            // serve different cards on different pages.
            UIEventListener.Get(uiItem.mBtnPiece).onClick = OnClickHero;
            UIEventListener.Get(uiItem.mBtnChange).onClick = OnClickChange;
            AddUserData(uiItem.mBtnPiece, cardid);
            AddUserData(uiItem.mBtnChange, cardid);
        }

        mUIGrid.repositionNow = true;
        mUIPanelHero.m_bIsResetPositionNow = true;
    }

    private void AddUserData(GameObject go,int id)
    {
        // Reuses an existing UIUserData so repeated refreshes do not stack components.
        var userdata = go.GetComponent<UIUserData>() == null ? go.AddComponent<UIUserData>() : go.GetComponent<UIUserData>();
        userdata.nData = id;
    }

    /// <summary>
    /// 获取页面
    /// </summary>
    /// <param name="page"></param>
    /// <returns></returns>
    private List<int> GetPageList(int page)
    {
        // Fetches the full card list on each call, so counts and page labels always follow the
        // current items.
        var cards = OfficersManger.GetInstance().GetPieceCard(ItemType.ItemType_RolePiece);
        

        mUIPanelHero.TotalItem = cards.Count;
        mUIPanelHero.ItemPerPage = PageMaxNum;
        mUIPanelHero.mDragLeftOrRightIsPage = true;
        // The requested page is clamped by the panel after TotalItem and ItemPerPage are set, so
        // the clamp uses the current card total.
        page = mUIPanelHero.CheckIsMax(page);
        mUIPanelHero.CurrentPage = page;
        mLblNum.text = cards.Count.ToString();
        mLblPage.text = mUIPanelHero.CurrentPage + "/" + mUIPanelHero.TotalPage;

        // The panel's start index and range count for the clamped page select this page's slice of
        // the card list.
        return cards.GetRange(mUIPanelHero.GetStartIndex(page), mUIPanelHero.GetRangeCount(page));
    }

    /// <summary>
    /// 失活条目
    /// </summary>
    private void ActivetroyItemList()
    {
        // Clears the handler on the row root and deactivates it; the button handlers are replaced
        // later by ShowPageItem.
        foreach (GameObject item in mHeroItemList)
        {
            UIEventListener.Get(item).onClick = null;
            item.SetActive(false);
        }
    }

    /// <summary>
    /// 创建Grid
    /// </summary>
    private void CreateUIGrid()
    {
        
    }
    
    /// <summary>
    /// 设置碎片参数
    /// </summary>
    private void SetPieceValue()
    {
        // Does nothing without a selected card. Otherwise it hides the bottom bar, shows the hero
        // image, and reloads the three items so the labels show current counts.
        if (mSelectCardInfo == null) return;
        mBottomObject.SetActive(false);

        ShowHeroImg(mSelectCardInfo);

        mTianItem = ItemManager.getInstance().getItem(OfficersManger.GetInstance().GetTianIDByCardID(mSelectCardInfo.mCardID));
        mDiItem = ItemManager.getInstance().getItem(OfficersManger.GetInstance().GetDiIDByCardID(mSelectCardInfo.mCardID));
        mRenItem = ItemManager.getInstance().getItem(OfficersManger.GetInstance().GetRenIDByCardID(mSelectCardInfo.mCardID));
        // All three piece icons use the same head sprite of the selected card.
        UIHelper.SetHeadIconSprite(mObjectTian, mSelectCardInfo.mHeadID);
        UIHelper.SetHeadIconSprite(mObjectDi, mSelectCardInfo.mHeadID);
        UIHelper.SetHeadIconSprite(mObjectRen, mSelectCardInfo.mHeadID);
        mLblTianCount.text = mTianItem != null ? mTianItem.getCount().ToString() : "0";
        mLblDiCount.text = mDiItem != null ? mDiItem.getCount().ToString() : "0";
        mLblRenCount.text = mRenItem != null ? mRenItem.getCount().ToString() : "0";
        foreach (UILabel label in mLblNameList)
        {
            label.text = mSelectCardInfo.mCardName;
        }
    }

    /// <summary>
    /// 显示武将图片
    /// </summary>
    /// <param name="cardInfo"></param>
    public void ShowHeroImg(NewCardInfo cardInfo)
    {
        if (mHeroTexture != null)
        {
            mHeroTexture.gameObject.SetActive(true);
            UIHelper.SetRoleTexture(mHeroTexture, cardInfo.mImageID, ResUse.EmNormal);  
        }
    }

    /// <summary>
    /// 开始动画表演
    /// </summary>
    private void StartPlayEffect()
    {
        // Disables screen control through the new-player guide script; OnEffectEnd re-enables it.
        NewhandLeadManager.GetInstance().GetLeadScript().CanControlScreen(false);
        mEffectIsPalying = true;
        InstantiateObject();
        Vector3 targetVec3 = new Vector3(0, 0, -200);

        // Each clone moves to z -200 in this object's local space, converted to world space, over
        // 0.4s after a 0.4s delay. Only this tween has an OnStart, so OnStartMove adds one glow;
        // all three tweens call OnPlayComplete.
        iTween.MoveTo(mEffectTian, iTween.Hash(iTween.Position, UIHelper.LocalToWorldPosition(mEffectTian, targetVec3), iTween.Times, 0.4f, iTween.Delays, 0.4f, iTween.OnComplete, "OnPlayComplete", iTween.OnCompleteTarget, this.gameObject, iTween.OnStart, "OnStartMove", iTween.OnStartTarget, this.gameObject));
        iTween.MoveTo(mEffectDi, iTween.Hash(iTween.Position, UIHelper.LocalToWorldPosition(mEffectDi, targetVec3), iTween.Times, 0.4f, iTween.Delays, 0.4f, iTween.OnComplete, "OnPlayComplete", iTween.OnCompleteTarget, this.gameObject));
        iTween.MoveTo(mEffectRen, iTween.Hash(iTween.Position, UIHelper.LocalToWorldPosition(mEffectRen, targetVec3), iTween.Times, 0.4f, iTween.Delays, 0.4f, iTween.OnComplete, "OnPlayComplete", iTween.OnCompleteTarget, this.gameObject));
    }


    private void OnStartMove()
    {
        // The glow is placed at z -200, the depth the clones move to, and tracked in mEffectList
        // so OnEffectEnd destroys it.
        GameObject mCloneObj = (GameObject)Instantiate(Resources.Load("Effect/TX_UI_suipian_guang_1"));
        mCloneObj.transform.parent = this.gameObject.transform;
        mCloneObj.transform.localPosition = new Vector3(0, 0, -200);
        mCloneObj.transform.localScale = new Vector3(1, 1, 1);
        mCloneObj.SetActive(true);
        mEffectList.Add(mCloneObj);
    }

    /// <summary>
    /// 实例化
    /// </summary>
    private void InstantiateObject()
    { 
        // Clones the three piece icons and puts a glow effect at each clone's starting position.
        mEffectTian = InstantiateHead(mObjectTian);
        mEffectDi = InstantiateHead(mObjectDi);
        mEffectRen = InstantiateHead(mObjectRen);
        InstantiateEffect(mEffectTian.transform.localPosition);
        InstantiateEffect(mEffectDi.transform.localPosition);
        InstantiateEffect(mEffectRen.transform.localPosition);
    }

    private void InstantiateEffect(Vector3 effectPos)
    {
        GameObject mCloneObj = (GameObject)Instantiate(Resources.Load("Effect/TX_UI_suipian_guang_2"));
        mCloneObj.transform.parent = this.gameObject.transform;
        mCloneObj.transform.localPosition = effectPos;
        mCloneObj.transform.localScale = new Vector3(1, 1, 1);
        mCloneObj.SetActive(true);
        mEffectList.Add(mCloneObj);
    }

    /// <summary>
    /// 实例化物体
    /// </summary>
    /// <param name="objectHead"></param>
    /// <returns></returns>
    private GameObject InstantiateHead(GameObject objectHead)
    {
        // The original is briefly reparented under this object so that its localPosition is
        // measured in this object's space; the clone copies that x and y with z -200 and a scale
        // of 120.
        Transform oldParent = objectHead.transform.parent;
        objectHead.transform.parent = this.gameObject.transform;
        GameObject mCloneObj = (GameObject)Instantiate(objectHead);
        mCloneObj.transform.parent = this.gameObject.transform;
        mCloneObj.transform.localPosition = new Vector3(objectHead.transform.localPosition.x, objectHead.transform.localPosition.y, -200);
        mCloneObj.transform.localScale = new Vector3(120, 120, 1);
        // The original is returned to its former parent, so the on-screen icon stays where it was.
        objectHead.transform.parent = oldParent;
        return mCloneObj;
    }

    /// <summary>
    /// Counts finished move tweens; the effect continues only once all three have completed.
    /// </summary>
    private int cmpleteCount = 0;
    /// <summary>
    /// 动画播放完成回调
    /// </summary>
    private void OnPlayComplete()
    {
        cmpleteCount++;
        if (cmpleteCount != 3)
        {
            return;
        }
        // Reset before continuing so that the next animation starts counting from zero again.
        cmpleteCount = 0;
        if (mEffectTian != null)
        {
            Destroy(mEffectTian);
        }

        if (mEffectDi != null)
        {
            Destroy(mEffectDi);
        }

        if (mEffectRen != null)
        {
            Destroy(mEffectRen);
        }
        // Starts the hero image at 1.05 scale and eases it back to 1 over 0.4s, then calls
        // OnEffectEnd.
        mHeroImg.transform.localScale = new Vector3(1.05f, 1.05f, 1);
        iTween.ScaleTo(mHeroImg, iTween.Hash("scale", Vector3.one, iTween.Times, 0.4f, iTween.OnComplete, "OnEffectEnd", iTween.OnCompleteTarget, this.gameObject));
    }
    /// <summary>
    /// Glow effects created during the animation; OnEffectEnd destroys them and starts a new empty
    /// list.
    /// </summary>
    private List<GameObject> mEffectList = new List<GameObject>();
    /// <summary>
    /// 特效播放结束
    /// </summary>
    private void OnEffectEnd()
    {
        foreach (GameObject go in mEffectList)
        {
            UnityEngine.Object.Destroy(go);
        }
        mEffectList = new List<GameObject>();
        // Clearing the flag lets the piece button work again.
        mEffectIsPalying = false;
        SetPieceValue();
        NewhandLeadManager.GetInstance().GetLeadScript().CanControlScreen(true);
        List<DialogAwardInfo> list = new List<DialogAwardInfo>();
        // An award entry for one of the selected card; mSelectCardInfo must still be set here.
        list.Add(new DialogAwardInfo(AwardType.Card, mSelectCardInfo.mCardID, 1, 0, 0, string.Empty, 0));

        UIPopupErrorManager.GetInst().ShowClientError(string.Empty, DialogType.Award, null, null, list);
    }

}
