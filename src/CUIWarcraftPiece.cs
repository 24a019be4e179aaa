/*
 * Fills one item row with icon, name, count and description, and sets its dragging and produce
 * button. Dragging is turned off and the icon grayed when the count is zero. The produce button
 * sends request 177 for one piece only while this row's flag and the ItemManager flag both allow
 * it, then clears the ItemManager flag.
 */
using System.Collections.Generic;
using CardGame.Enums;
using Assets.Script.Item;
using UnityEngine;

public class CUIWarcraftPiece : MonoBehaviour {

    public UISprite itemIcon;
    public UILabel itemName;
    public UILabel itemCount;
    public UILabel desc;

    public NewDragItem dragItem;

    public GameObject btnProduce;
    
    public bool mIsDrag = true;

    private bool m_bWarcraftPieceProduce = false;
    private ItemInfo m_itemInfo = null;
    public void InitControls(ItemInfo item)
    {
        m_itemInfo = item;
        UIHelper.SetHeadIconSprite(itemIcon.gameObject,item.getItem().nImage);
        itemName.text = item.getItem().name;
        itemCount.text = item.GetCurrentNum();
        desc.text = item.getItem().sDes;
        
        SetProduceBGState(item.GetProduceState());
       

        // Count-based drag state is only applied when mIsDrag is set.
        if (mIsDrag)
        {
            if (item.getCount() == 0)
            {
                dragItem.IsDragable = false;
                itemIcon.color = Color.gray; 
            }
            else
            {
                dragItem.IsDragable = true;
                itemIcon.color = Color.white;
            }
        }

        if (btnProduce != null)
        {
            UIEventListener.Get(btnProduce).onClick = ClickWarcraftProduce;
            // The component is added once and then reused to carry the item's tableId.
            if (gameObject.GetComponent<UIUserData>() == null)
            {
                gameObject.AddComponent<UIUserData>();
            }
            gameObject.GetComponent<UIUserData>().nData = item.getItem().tableId;
        }
    }

    public void SetProduceBGState(bool bState)
    {
        m_bWarcraftPieceProduce = bState;
        UIHelper.SetBtnEnable(btnProduce, bState, false, false, false);        
    }

    public void setDragItem(int cardId)
    {
        dragItem.UserData.nData = cardId;
    }

    void ClickWarcraftProduce(GameObject sender)
    {
        // Both the row's produce state and the ItemManager flag must be true.
        if (m_bWarcraftPieceProduce && ItemManager.getInstance().GetWarcraftPieceProduceState())
        {
            Dictionary<byte, object> param = new Dictionary<byte, object>();
            warCardComInfRequest request = new warCardComInfRequest(m_itemInfo.getId(), 1, SanGuoLogin.UserName, SanGuoLogin.SSECRET_KEY);
            request.ToDictionary(ref param);
            SanGuoClient.GetActiveInst().Request(177, param, true, 0, false, true);
            // Turns the ItemManager flag off, which blocks every row's produce click until it is
            // set again.
            ItemManager.getInstance().SetWarcraftPieceProduceState(false);
        }
    }
}
