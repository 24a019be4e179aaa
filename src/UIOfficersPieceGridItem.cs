/*
 * Fills one row of the piece list for a card id: head, name, the three piece counts, a can-compose
 * label and quality frames. Both button checks read fresh item data through GetItemInfo on every
 * call. They are used to grey out the buttons shortly after the row is enabled, and by
 * UIOfficersPiece before it acts on a click, when they can also show an error. Clicking the head
 * opens the card's detail view.
 */
using Assets.Script.Item;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 武将碎片列表项
/// </summary>
public class UIOfficersPieceGridItem : MonoBehaviour
{
    /// <summary>
    /// 武将ID
    /// </summary>
    public int mCardID;
   
    /// <summary>
    /// 头像
    /// </summary>
    public Assets.Script.Controls.NewUICode.Head.UIHead mUIHead;

    /// <summary>
    /// 姓名
    /// </summary>
    public UILabel mLblCradName;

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
    /// 能否合成
    /// </summary>
    public UILabel mLblIsCompose;

    /// <summary>
    /// 品质框
    /// </summary>
    public List<GameObject> mQObjectList = new List<GameObject>();

    /// <summary>
    /// 碎片按钮
    /// </summary>
    public GameObject mBtnPiece;

    /// <summary>
    /// 转换按钮
    /// </summary>
    public GameObject mBtnChange;

    /// <summary>
    /// UIOfficersPiece activates a row before calling SetContent, so this runs with the previous
    /// mCardID. The 0.1s wait lets the button check run after SetContent has stored the new id.
    /// </summary>
    private void OnEnable()
    {
        UIEventListener.Get(mUIHead.gameObject).onClick = ShowCardDetail;
        StartCoroutine(WaitToCheck());
    }

    IEnumerator WaitToCheck()
    {
        yield return new WaitForSeconds(0.1f);
        CheckBtnLockUI(null);
    }

    /// <summary>
    /// The unused parameter gives it the message-handler signature; the last two SetBtnEnable
    /// arguments are passed as false for both buttons.
    /// </summary>
    private void CheckBtnLockUI(MsgEventParam param)
    {
        UIHelper.SetBtnEnable(mBtnPiece, BoolIsCanClickButtonPiece(), false, false);
        UIHelper.SetBtnEnable(mBtnChange, BoolIsCanClickButtonChange(), false, false);
    }
    /// <summary>
    /// 是否可以点击碎片
    /// </summary>
    /// <returns></returns>
    public bool BoolIsCanClickButtonPiece(bool isShowError = false)
    {
        ItemInfo tian = null;
        ItemInfo di = null;
        ItemInfo ren = null;

        GetItemInfo(ref tian, ref di, ref ren);

        if (tian == null || tian.getCount() <= 0 || di == null || di.getCount() <= 0 || ren == null || ren.getCount() <= 0)
        {
            if (isShowError)
            {
                UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.PieceNotEnough);
            }
            return false;
        }

        return true;
    }

    /// <summary>
    /// 是否可以点击转换按钮
    /// </summary>
    /// <returns></returns>
    public bool BoolIsCanClickButtonChange(bool isShowError = false)
    {
        ItemInfo tian = null;
        ItemInfo di = null;
        ItemInfo ren = null;
        GetItemInfo(ref tian, ref di, ref ren);
        UIOfficersPiece uiRoot = NGUITools.FindInParents<UIOfficersPiece>(gameObject);
        if (uiRoot)
        {
            if (uiRoot.GetItemCount(tian) < 4 && uiRoot.GetItemCount(di) < 4 && uiRoot.GetItemCount(ren) < 4)
            {
                if (isShowError)
                {
                    UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.HaveNoEnoughConvert);
                }

                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// 获取碎片信息
    /// </summary>
    /// <param name="tian"></param>
    /// <param name="di"></param>
    /// <param name="ren"></param>
    public void GetItemInfo(ref ItemInfo tian, ref ItemInfo di, ref ItemInfo ren)
    {
        // Each piece's item id comes from OfficersManger for mCardID; the callers treat a null
        // item as having none of that piece.
        tian = ItemManager.getInstance().getItem(OfficersManger.GetInstance().GetTianIDByCardID(mCardID));
        di = ItemManager.getInstance().getItem(OfficersManger.GetInstance().GetDiIDByCardID(mCardID));
        ren = ItemManager.getInstance().getItem(OfficersManger.GetInstance().GetRenIDByCardID(mCardID));
    }

    public void SetContent(int cardID)
    {
        mCardID = cardID;
        NewCardInfo cardInfo = NewCardManager.GetInst().GetCard(mCardID);
        // Stops after storing the id if the card is unknown, leaving the previous labels in place.
        if (cardInfo == null) return;
        mUIHead.SetShowHead(NewCardManager.GetInst().GetCardHeadInfo(cardInfo));
        mLblCradName.text = cardInfo.mCardName;
        ItemInfo tian = null;
        ItemInfo di = null;
        ItemInfo ren = null;
        GetItemInfo(ref tian, ref di, ref ren);
        mLblTianCount.text = tian != null ? tian.getCount().ToString() : "0";
        mLblDiCount.text = di != null ? di.getCount().ToString() : "0";
        mLblRenCount.text = ren != null ? ren.getCount().ToString() : "0";
        // Uses the same all-three-above-zero rule as BoolIsCanClickButtonPiece, so the label
        // matches the piece button's state.
        if (tian != null && tian.getCount() > 0 && di != null && di.getCount() > 0 && ren != null && ren.getCount() > 0)
        {
            mLblIsCompose.text = UIHelper.GetString(ErrCodeEnum.CanAdd);
            mLblIsCompose.color = Color.green;
        }
        else
        {
            mLblIsCompose.text = UIHelper.GetString(ErrCodeEnum.PieceNotEnough);
            mLblIsCompose.color = Color.red;
        }

        // All frames are hidden first, so a frame left on from this row's previous card does not
        // stay visible.
        foreach (GameObject go in mQObjectList)
        {
            go.SetActive(false);
        }

        NewCardManager.GetInst().ShowQualityFrame(mQObjectList,cardInfo.mReliveMax);
    }

    private void ShowCardDetail(GameObject g)
    {
        // The card is looked up again on each click, so the detail view shows the row's current
        // card.
        HandBookManager.GetInstance().ShowCardDetail(NewCardManager.GetInst().GetCard(mCardID));
    }
    
}
