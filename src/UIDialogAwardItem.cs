/*
 * Fills one award slot from a DialogAwardInfo. InitContent clears the slot with ResetValue and
 * stores the info and style. DoByType then picks a filler by award type, which looks up the
 * template and writes the icon, the name and an "x"-prefixed count. Card and equipment fillers
 * swap the plain border for the card overlay with quality frame, troop-type and country markers,
 * and piece fillers reuse them after mapping the piece to its card or equipment. InitContent
 * reports whether the slot stayed active, the Init* methods adjust layout afterwards, and a click
 * opens the award detail popup for the stored info.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Assets.Script.Friend;
using Assets.Script.Item;
using Assets.Script.Item.Model;

public class UIDialogAwardItem : MonoBehaviour
{
    #region Public Parameter
    public GameObject mAwardImg;
    public UILabel mAwardDesc;
    public GameObject mAwardDescBackground;
    public UILabel mAwardCount;
    public GameObject mAwardBorder;
    public AwardStyle mDialogAwardStyle = AwardStyle.None;
    public DialogAwardInfo mDialogAwardInfo;

    public GameObject mCardOtherObject;
    public GameObject mClipObject;
    public GameObject starObj;
    public List<GameObject> bingZhongList = new List<GameObject>();
    public List<GameObject> countryList = new List<GameObject>();
    public List<GameObject> qualityList = new List<GameObject>();

    public GameObject[] styles;

    public List<GameObject> mClipList = new List<GameObject>();

    #endregion

    /// <summary>
    /// Every call starts from ResetValue with the border on and the card overlay and piece sign
    /// off, so one slot object can be filled again with another award. The return value is the
    /// slot's own active flag. It is false when anything in the try block throws, and the list then
    /// lays the slot out one place earlier.
    /// </summary>
    public bool InitContent(DialogAwardInfo dialogAwardInfo, AwardStyle style = AwardStyle.None)
    {
        try
        {
            ResetValue();
            mDialogAwardInfo = dialogAwardInfo;
            mDialogAwardStyle = style;

            mAwardBorder.SetActive(true);
            mCardOtherObject.SetActive(false);
            mClipObject.SetActive(false);


            // The handler is assigned with = rather than +=, so filling the slot again replaces it
            // instead of stacking another one.
            UIEventListener.Get(gameObject).onClick = OnClickThis;

            DoByType(mDialogAwardInfo.mType);
            UIHelper.DoByStyle(styles, style);

            // The name background is hidden only while the spirit shop is the current UI.
            if (UIManager.GetIns().CurShowUI == SanGuo.Common.GameUIType.SpiritShop)
            {
                mAwardDescBackground.SetActive(false);
            }
            else
            {
                mAwardDescBackground.SetActive(true);
            }

            if (mAwardImg.GetComponent<UISprite>().atlas == null)
            {
                gameObject.SetActive(false);
            }

            gameObject.SetActive(true);
        }
        catch (Exception ex)
        {
            gameObject.SetActive(false);
            UIDebug.LogError("奖励框信息错误：" + ex);
        }

        // This runs after the catch as well, so the count label follows mCount even when filling
        // failed; a count of 0 or less hides it. InitShowCount can override it later.
        mAwardCount.gameObject.SetActive(mDialogAwardInfo.mCount > 0);
        return gameObject.activeSelf;
    }

    private IEnumerator SetPosZ(float seconds, float position)
    {
        yield return new WaitForSeconds(seconds);
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z + position);
    }

    /// <summary>
    /// Clears both labels and hides every troop-type, country and quality marker and the star, so
    /// nothing from an earlier award stays visible.
    /// </summary>
    private void ResetValue()
    {
        mAwardDesc.text = string.Empty;
        mAwardCount.text = string.Empty;

        for (int i = 0; i < bingZhongList.Count; i++)
        {
            bingZhongList[i].SetActive(false);
        }

        for (int i = 0; i < countryList.Count; i++)
        {
            countryList[i].SetActive(false);
        }

        for (int i = 0; i < qualityList.Count; i++)
        {
            qualityList[i].SetActive(false);
        }

        GameObject obj = null;
        // FindChild gives null when there is no child named Chip Parent, and reading gameObject
        // from it then throws; the empty catch leaves obj null in that case.
        try
        {
            obj = transform.FindChild("Chip Parent").gameObject;
        }
        catch
        { 
        }
        if (obj != null)
        {
            Destroy(obj);
        }

        if (starObj != null)
        {
            starObj.SetActive(false);
        }
    }

    /// <summary>
    /// Passing false switches the label to a left pivot. Passing true leaves the label's current
    /// pivot and does not restore centring.
    /// </summary>
    public void InitPositionDesc(Vector3 descPos,bool isCenter = true)
    {
        if (!isCenter)
        {
            mAwardDesc.GetComponent<UILabel>().pivot = UIWidget.Pivot.Left;
        }
        mAwardDesc.transform.localPosition = descPos;
    }
    public void InitScaleDesc(Vector3 descSca)
    {
        mAwardDesc.transform.localScale = descSca;
    }
    /// <summary>
    /// Scales the whole slot and shrinks the name label by as much as the slot grows. For scale
    /// 1.2, scaleDesc is 0.8, so a label at x scale 1 becomes 0.8 and shows at 1.2 × 0.8 = 0.96.
    /// The factor multiplies the label's current x scale, so repeated calls compound, and a scale
    /// of 2 or more gives a zero or negative label scale.
    /// </summary>
    public void InitScale(float scale)
    {
        float scaleDesc = 1 - (scale - 1);
        float a = mAwardDesc.transform.localScale.x;

        transform.localScale = new Vector3(scale, scale, scale);
        mAwardDesc.transform.localScale = new Vector3(a * scaleDesc, a * scaleDesc, a * scaleDesc);

    }

    public void InitShowCount(bool isShow)
    {
        mAwardCount.gameObject.SetActive(isShow);
    }

    public void InitShowName(bool isShow)
    {
        mAwardDesc.gameObject.SetActive(isShow);
        mAwardDescBackground.SetActive(isShow);
    }

    public String GetName()
    {
        return mAwardDesc.text;
    }

    /// <summary>
    /// For Card and Equip, an m_bIsWeiyiID of 1 means mID names an owned instance in the bag, whose
    /// template is used; any other value treats mID as a template ID. Fixed-resource types go to
    /// SetOtherInfo with a set image ID and name code. RwType_OpenGift keeps the reset state, and
    /// unknown types get image 0 with the Random name code.
    /// </summary>
    private void DoByType(AwardType type)
    {
        switch (type)
        {
            case AwardType.Card:
                UIDebug.LogWarning(mDialogAwardInfo.m_bIsWeiyiID+ "奖励ID----->" +  mDialogAwardInfo.mID);
                if(mDialogAwardInfo.m_bIsWeiyiID ==1)
                {
                    SetCardInfo(Assets.Script.Bag.NewBagManager.getInstance().getCard(mDialogAwardInfo.mID).tempelateInfo);
                }
                else
                    SetCardInfo(NewCardManager.GetInst().GetCard((int)mDialogAwardInfo.mID));
                break;
            case AwardType.Equip:
                if(mDialogAwardInfo.m_bIsWeiyiID ==1)
                {
                    NewCardInstanceInfo equipInfo = Assets.Script.Bag.NewBagManager.getInstance().getCard(mDialogAwardInfo.mID);
                    SetEquipInfo(equipInfo.equipTemplate);
                }else
                {
                    EquipTemplateInfo equipInfo = EquipManager.GetInst().GetEquipTemplateInfo((int)mDialogAwardInfo.mID);
                    SetEquipInfo(equipInfo);
                }
                    
                break;
            case AwardType.CardChip:
                SetClipInfo(ItemManager.getInstance().getItemTemplate((int)mDialogAwardInfo.mID), mDialogAwardInfo.m_bEliteTask);
                break;
            case AwardType.Item:
                SetItemInfo();
                break;
            case AwardType.Warcraft:
                SetItemInfo();
                break;
            case AwardType.EquipChip:
                SetClipInfoEquip(ItemManager.getInstance().getItemTemplate((int)mDialogAwardInfo.mID));
                break;
            case AwardType.Money:
                SetOtherInfo(10101001, ErrCodeEnum.Sliver);
                break;
            case AwardType.Gold:
                SetOtherInfo(10103001, ErrCodeEnum.Gold);
                break;
            case AwardType.Ap:
                SetOtherInfo(10203001, ErrCodeEnum.Poer);
                break;
            case AwardType.Hp:
                SetOtherInfo(10203002, ErrCodeEnum.Energy);
                break;
            case AwardType.War:
                SetOtherInfo(10210001, ErrCodeEnum.JunGong);
                break;
            case AwardType.Soul:
                SetOtherInfo(10211002, ErrCodeEnum.RedSoul);
                break;
            case AwardType.BossPoint:
                SetOtherInfo(10211001, ErrCodeEnum.FightPoint2);
                break;
            case AwardType.BattlePoint:
                SetOtherInfo(9810080, ErrCodeEnum.TipWuXun);
                break;
            case AwardType.BattleCount:
                SetOtherInfo(10211002, ErrCodeEnum.FIghtCount2);
                break;
            case AwardType.BossCard:
                SetOtherInfo(10211004, ErrCodeEnum.GuiCard2);
                break;
            case AwardType.Exp:
                SetOtherInfo(10211005, ErrCodeEnum.Exp);
                break;
            case AwardType.FriendPoint:
                SetOtherInfo(10211006, ErrCodeEnum.FriendPoint2);
                break;
            case AwardType.UsedProp:
                SetItemInfo();
                break;
            case AwardType.RwType_RoleSpirit:
                SetOtherInfo(10211009, ErrCodeEnum.Spirit);
                break;
            case AwardType.RwType_OpenGift:
                break;
            case AwardType.RwType_WarPiece:
                // War pieces are shown as plain items with the piece sign switched on.
                SetItemInfo(true);
                break;
            case AwardType.RwType_TreasurePiece:
                SetClipInfoEquip(ItemManager.getInstance().getItemTemplate((int)mDialogAwardInfo.mID));
                break;
            case AwardType.Random:
                // For Random the award itself supplies both the image ID (mID) and the display
                // text.
                SetOtherInfo((int)mDialogAwardInfo.mID, mDialogAwardInfo.m_StrDescription);
                break;
            default:
                SetOtherInfo(0, ErrCodeEnum.Random);
                break;
        }
    }

    /// <summary>
    /// Swaps the plain border for the card overlay and fills icon, name, count, troop type, country
    /// and quality from the card's head info. The star count is written to the star object's child
    /// named Label, but only in the spirit-shop style and only when starObj is assigned.
    /// </summary>
    void SetCardInfo(NewCardInfo cardInfo)
    {
        mAwardBorder.SetActive(false);
        mCardOtherObject.SetActive(true);

        //查询该武将图片数据
        HeadInfo headInfo = null;
       
            headInfo = NewCardManager.GetInst().GetCardHeadInfo(cardInfo);
        UIHelper.SetHeadIconSprite(mAwardImg, headInfo.IconId);
        mAwardDesc.text  = cardInfo.mCardName;
        mAwardCount.text = "x" + UIHelper.BigNumChangeToW(mDialogAwardInfo.mCount);
        ShowBingZhong(headInfo.BingZhong);
        ShowCountry(headInfo.Country);
        NewCardManager.GetInst().ShowQualityFrame(qualityList, headInfo.ICardQuality);

        //精魂商店样式时显示将领星级
        if (mDialogAwardStyle == AwardStyle.SpiritShop) 
        {
            int star = UIHelper.GetCardStar(cardInfo.mCardID, true);
            if (starObj != null)
            {
                starObj.SetActive(true);
                starObj.transform.FindChild("Label").GetComponent<UILabel>().text = star.ToString();
            }
        }
    }

    void SetEquipInfo(EquipTemplateInfo equipInfo)
    {
        mAwardBorder.SetActive(false);
        mCardOtherObject.SetActive(true);
        UIHelper.SetHeadIconSprite(mAwardImg, equipInfo.imageHeadId);
        mAwardDesc.text = equipInfo.name;
        mAwardCount.text = "x" + UIHelper.BigNumChangeToW(mDialogAwardInfo.mCount);
        NewCardManager.GetInst().ShowQualityFrame(qualityList, equipInfo.quality);
    }

    void OnClickThis(GameObject go)
    {
        UIPopupErrorManager.GetInst().OpenAwardDetail(mDialogAwardInfo.mID, mDialogAwardInfo.mCount, mDialogAwardInfo.mType ,mDialogAwardInfo.m_bIsWeiyiID);
    }

    /// <summary>
    /// Shows a card piece as its card. A null template returns at once with the reset state
    /// untouched. Elite-task pieces get the fixed "hun" chip icon, and others let GetChipType
    /// choose from the item. The item's tableId is then mapped to a card ID. If no card is found,
    /// the slot keeps only the chip icon with the border off; otherwise SetCardInfo fills it.
    /// </summary>
    void SetClipInfo(BaseItem itemInfo, bool bEliteTask)
    {
        if (itemInfo == null)
            return;
        mAwardBorder.SetActive(false);
        mClipObject.SetActive(false);
        if (bEliteTask)
        {
            UIHelper.SetChipIcon(this.transform, "hun");
        }
        else
        {
            UIHelper.GetChipType(this.transform, itemInfo);
        }

        int cardID = OfficersManger.GetInstance().GetCardIDByItemID(itemInfo.tableId);
        NewCardInfo card = NewCardManager.GetInst().GetCard(cardID);
        if (card == null)
            return;
        SetCardInfo(card);

        if (OfficersManger.GetInstance().GetTianIDByCardID(cardID) == itemInfo.tableId)
        {
            mAwardDesc.text = card.mCardName;
            mAwardCount.text = "x" + UIHelper.BigNumChangeToW(mDialogAwardInfo.mCount);
        }
        else if (OfficersManger.GetInstance().GetDiIDByCardID(cardID) == itemInfo.tableId)
        {
            mAwardDesc.text = card.mCardName;
            mAwardCount.text = "x" + UIHelper.BigNumChangeToW(mDialogAwardInfo.mCount);
        }
        else if (OfficersManger.GetInstance().GetRenIDByCardID(cardID) == itemInfo.tableId)
        {
            mAwardDesc.text = card.mCardName;
            mAwardCount.text = "x" + UIHelper.BigNumChangeToW(mDialogAwardInfo.mCount);
        }
    }

    /// <summary>
    /// Shows an equipment or treasure piece. The item's tableId goes through the same
    /// OfficersManger lookup used for card pieces to get an equipment template ID, and SetEquipInfo
    /// fills the slot. A null item returns before anything changes. A missing template returns with
    /// the border off and the piece sign on.
    /// </summary>
    void SetClipInfoEquip(BaseItem itemInfo)
    {
        if (itemInfo == null)
            return;// 不完整的信息，碎片没有ID
        mAwardBorder.SetActive(false);
        mClipObject.SetActive(true);
        int equipID = OfficersManger.GetInstance().GetCardIDByItemID(itemInfo.tableId);
        EquipTemplateInfo equipInfo = EquipManager.GetInst().GetEquipTemplateInfo(equipID);
        if (equipInfo == null)
            return;
        SetEquipInfo(equipInfo);
        mAwardDesc.text = equipInfo.name;
        mAwardCount.text = "x" + UIHelper.BigNumChangeToW(mDialogAwardInfo.mCount);
    }

    /// <summary>
    /// Fills a plain item from its template with the border kept on, and isShowClipSign adds the
    /// piece sign. Any exception is logged and swallowed, so InitContent still keeps the slot
    /// active.
    /// </summary>
    void SetItemInfo(bool isShowClipSign = false)
    {
        try
        {
            BaseItem itemInfo = ItemManager.getInstance().getItemTemplate((int)mDialogAwardInfo.mID);
            mAwardBorder.SetActive(true);
            if (isShowClipSign)
            {
                mClipObject.SetActive(true);
            }
            else
            {
                mClipObject.SetActive(false);
            }
            UIHelper.SetHeadIconSprite(mAwardImg, itemInfo.nImage);
            mAwardDesc.text = itemInfo.name;
            mAwardCount.text = "x" + UIHelper.BigNumChangeToW(mDialogAwardInfo.mCount);
        }
        catch (Exception ex)
        {
            UIDebug.LogError(mDialogAwardInfo.mID + "奖励框初始错误=" + ex);
        }
    }

    /// <summary>
    /// The award's own description wins when it is not empty, and otherwise the localized text for
    /// nameCode is used. Only an exactly empty string triggers that fallback, so a null description
    /// passes through unchanged.
    /// </summary>
    void SetOtherInfo(int imageID, ErrCodeEnum nameCode)
    {
        string outString = mDialogAwardInfo.m_StrDescription;//为了兼容之前代码，描述为空时仍然按照原来逻辑
        if (string.Empty == outString)
        {
            outString = UIHelper.GetString(nameCode);
        }
        SetOtherInfo(imageID, outString);
    }

    void SetOtherInfo(int imageID, string nameStr)
    {
        UIHelper.SetHeadIconSprite(mAwardImg, imageID);
        mAwardDesc.text = nameStr;
        mAwardCount.text = "x" + UIHelper.BigNumChangeToW(mDialogAwardInfo.mCount);
    }

    /// <summary>
    /// Troop-type codes 1, 2, 4 and 5 map to list entries 0 to 3, and any other code shows no
    /// marker. Only an empty list is guarded against, so a non-empty list needs at least four
    /// entries.
    /// </summary>
    private void ShowBingZhong(int bingZhong)
    {
        if (bingZhongList.Count <= 0)
            return;
        switch (bingZhong)
        {
            case 1:
                bingZhongList[0].SetActive(true);
                break;
            case 2:
                bingZhongList[1].SetActive(true);
                break;
            case 4:
                bingZhongList[2].SetActive(true);
                break;
            case 5:
                bingZhongList[3].SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Country codes 1, 2, 3 and 6 map to entries 0 to 3 in the same way, and anything else shows
    /// nothing.
    /// </summary>
    private void ShowCountry(int country)
    {
        if (countryList.Count <= 0)
            return;
        switch (country)
        {
            case 1:
                countryList[0].SetActive(true);
                break;
            case 2:
                countryList[1].SetActive(true);
                break;
            case 3:
                countryList[2].SetActive(true);
                break;
            case 6:
                countryList[3].SetActive(true);
                break;
        }
    }
}
