/*
 * Item detail popup: SetParam takes a BaseItem, hides all three panels and shows one chosen by
 * item type, filling it with name, description, icon and buttons. Warcraft items also show a
 * condition text and three scope icons, treasure pieces show the owned count or a grab button, and
 * anything else uses the general item panel. The grab button checks the current server hour and
 * guide state, then sends a PVP grab request and broadcasts the piece's table id for the grab
 * screen.
 */
using Assets.Script.Item;
using Assets.Script.Item.Model;
using CardGame.Enums;
using System;
using System.Collections.Generic;
using UnityEngine;


public class UIDialogTopItemDetail : UIDialogTopBase
{
    public GameObject mItemObject;
    public UILabel mLblItemName;
    public UILabel mLblItemDesc;
    public UILabel mLblItemGet;
    public GameObject mItemImage;
    public GameObject mBtnItemClose;
    public GameObject mBtnItem2;//道具描述详情的保留按钮
    public GameObject mBtnItem1;//道具描述详情的离开按钮

    public GameObject mWarcraftObject;
    public UILabel mLblWarcraftCFOdds;
    public UILabel mLblWarcraftCFDesc;
    public UILabel mLblWarcraftName;
    public UILabel mLblWarcraftDesc;
    public UILabel mLblWarcraftGet;
    public GameObject mWarcraftImage;
    public GameObject mBtnWarcraftClose;

    public GameObject mTreasurePieceObject;
    public UILabel mLblTreasurePieceName;
    public UILabel mLblTreasurePieceDesc;
    public UILabel mLblTreasurePieceNum;
    public GameObject mTreasurePieceImage;
    public GameObject mBtnTreasurePieceClose;
    public GameObject mBtnTreasurePiece2;//道具描述详情的“开始抢夺”按钮

    public GameObject warcraftIconSoul;
    public GameObject warcraftIconPvp;
    public GameObject warcraftIconPve;

    BaseItem m_BaseItem;

    /// <summary>
    /// Expects a BaseItem; the item is also stored so OnClickGrabTreasure can read its table id
    /// later.
    /// </summary>
    public override void SetParam(object param)
    {
        BaseItem info = param as BaseItem;

        m_BaseItem = info;

        mTreasurePieceObject.SetActive(false);
        mWarcraftObject.SetActive(false);
        mItemObject.SetActive(false);

        if (info.itemType == ItemType.ItemType_War)
        {
            mWarcraftObject.SetActive(true);
            ShowWarcraft(info);
        }
        else if (info.itemType == ItemType.ItemType_TreasurePiece)
        {
            mTreasurePieceObject.SetActive(true);
            ShowTreasurePiece(info);
        }
        else
        {
            mItemObject.SetActive(true);
            ShowOtherItem(info);
        }
    }

    private void ShowWarcraft(BaseItem itemInfo)
    {
        mLblWarcraftName.text = itemInfo.name;
        mLblWarcraftDesc.text = itemInfo.sDes;
        mLblWarcraftGet.text = itemInfo.sGetDesc;
        UIHelper.SetHeadIconSprite(mWarcraftImage, itemInfo.nImage);
        // The cardId value is shown as text in the odds label.
        mLblWarcraftCFOdds.text = itemInfo.cardId + string.Empty;

        var warcraft = WarcraftManager.GetInst().GetWarcraftInfo(itemInfo.tableId);
        if (warcraft != null)
        {
            mLblWarcraftCFDesc.text = warcraft.UsePremiseDes;
        }
        // Index 0 drives the soul icon, 1 the PvE icon and 2 the PvP icon, so the returned array
        // needs at least three entries.
        bool[] scope = WarcraftManager.GetInst().GetWarcraftScope(itemInfo.tableId);
        warcraftIconSoul.SetActive(scope[0]);
        warcraftIconPve.SetActive(scope[1]);
        warcraftIconPvp.SetActive(scope[2]);

        // Handlers are assigned with =, so calling SetParam again replaces them instead of adding
        // duplicates.
        UIEventListener.Get(mBtnWarcraftClose).onClick = OnCloseDetail;
        UIEventListener.Get(mBtnItem1).onClick = OnCloseDetail;
    }


    private void ShowTreasurePiece(BaseItem itemInfo)
    {
        mLblTreasurePieceName.text = itemInfo.name;
        mLblTreasurePieceDesc.text = itemInfo.sDes;
        UIHelper.SetHeadIconSprite(mTreasurePieceImage, itemInfo.nImage);
        var item = ItemManager.getInstance().getItem(itemInfo.tableId);
        // When the player holds this piece, the grab button is hidden and the formatted count is
        // shown; with none or no record, the button appears and the count text is cleared.
        if ((item != null) && (item.getCount() != 0))
        {
            int nCount = item.getCount();
            mBtnTreasurePiece2.SetActive(false);
            mLblTreasurePieceNum.text = UIHelper.GetNewString(ErrCodeEnum.TreasurePieceNum, new string[] { nCount.ToString()});
        }
        else
        {
            mBtnTreasurePiece2.SetActive(true);
            mLblTreasurePieceNum.text = string.Empty;
        }

        UIEventListener.Get(mBtnTreasurePieceClose).onClick = OnCloseDetail;
        UIEventListener.Get(mBtnTreasurePiece2).onClick = OnClickGrabTreasure;
    }

    private void ShowOtherItem(BaseItem itemInfo)
    {
        mLblItemName.text = itemInfo.name;
        mLblItemDesc.text = itemInfo.sDes;
        mLblItemGet.text = itemInfo.sGetDesc;
        UIHelper.SetHeadIconSprite(mItemImage, itemInfo.nImage);

        UIEventListener.Get(mBtnItemClose).onClick = OnCloseDetail;
        UIEventListener.Get(mBtnItem2).onClick = OnCloseDetail;
    }

    private void OnCloseDetail(GameObject go)
    {
        gameObject.SetActive(false);
    }

    private void OnClickGrabTreasure(GameObject go)
    {
        // The panel is hidden before the time check, so a blocked grab still leaves the panel
        // hidden.
        mTreasurePieceObject.SetActive(false);


        System.DateTime currDt = CTimeManage.GetInstance().GetCurrentTime();

        // Hours 1 through 7 are blocked, hour 0 is allowed, and during the blocked window the grab
        // goes through only when the active guide step is the treasure-grab one.
        if (currDt.Hour > 0 && currDt.Hour < 8)
        {
            if (NewhandLeadManager.GetInstance().CurrNewHandLeadInfo == null || (NewhandLeadManager.GetInstance().CurrNewHandLeadInfo != null && NewhandLeadManager.GetInstance().CurrNewHandLeadInfo.mAllTittleType != AllJsonData.HandLeadType.HandLead_TreasureQDebris))
            {
                UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.TreasureGrabTimeError, DialogType.Error);
                return;
            }
        }



        Dictionary<byte, object> Request = new Dictionary<byte, object>();
        // Request carries the user name, this piece's table id and the treasure-grab request type,
        // then is flattened into the byte-keyed dictionary sent below.
        PVPRequest reqMsg = new PVPRequest(SanGuoLogin.UserName, m_BaseItem.tableId, PVPRequest.RequestType.TreasureQDebris, 0, null, SanGuoLogin.SSECRET_KEY);
        reqMsg.ToDictionary(ref Request);
        SanGuoClient.GetActiveInst().Request(184, Request, true, 0, false, true);

        //2.刷新抢夺界面信息

        MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_SetTreasurePieceID,new MsgEventParam(m_BaseItem.tableId));
    }
}
