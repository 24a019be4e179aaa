using System.Collections.Generic;
using Assets.Script.Item;
using Assets.Script.Item.Model;
using CardGame.Enums;
using SanGuo.Common;
using UnityEngine;

/// <summary>
/// 宝物合成 (GameUIType.TreasureCompose): the pieces of the treasure a piece belongs to, each with
/// how many the player holds of the ones it needs; a piece opens its detail, whose grab button
/// looks for the players who hold it (CUITreasureGrab), and the compose button makes the treasure
/// from its pieces (TreasureCombine). The param is a piece id; with none the screen keeps the
/// piece it showed last (TreasureManager.ITreasurePieceID), else the first treasure piece held.
/// </summary>
public class UITreasureCompose : UIPopupBase
{
    public UILabel m_LabelName;
    /// <summary>One name and one count label for each piece, in the order of the item table.</summary>
    public List<UILabel> m_LabelPieceNames = new List<UILabel>();
    public List<UILabel> m_LabelPieceCounts = new List<UILabel>();
    public GameObject m_BtnCompose;
    public GameObject m_BtnBack;

    private int m_iTreasureID;
    private List<int> m_ListPieceID = new List<int>();

    void Awake()
    {
        UIEventListener.Get(m_BtnCompose).onClick = OnClickCompose;
        UIEventListener.Get(m_BtnBack).onClick = OnClickBack;
        foreach (UILabel label in m_LabelPieceNames)
        {
            UIEventListener.Get(label.gameObject).onClick = OnClickPiece;
        }
    }

    void OnEnable()
    {
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_TreasurePieceComposeSuc, OnComposeBack);
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_AllItemRefresh, Refresh);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_TreasurePieceComposeSuc, OnComposeBack);
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_AllItemRefresh, Refresh);
    }

    public override void SetParam(object param)
    {
        int pieceId = param is int ? (int)param : TreasureManager.GetInst().ITreasurePieceID;
        List<ItemInfo> held = ItemManager.getInstance().getItemList(ItemType.ItemType_TreasurePiece);
        if (pieceId == 0 && held.Count > 0)
        {
            pieceId = held[0].getId();
        }
        BaseItem piece = ItemManager.getInstance().getItemTemplate(pieceId);
        if (piece == null)
        {
            return;
        }
        TreasureManager.GetInst().ITreasurePieceID = pieceId;
        m_iTreasureID = piece.cardId;
        m_ListPieceID = ItemManager.getInstance().GetTreasurePieceInfo(m_iTreasureID);
        EquipTemplateInfo treasure = EquipManager.GetInst().GetEquipTemplateInfo(m_iTreasureID);
        m_LabelName.text = treasure == null ? string.Empty : treasure.name;
        Refresh(null);
    }

    /// <summary>Each piece's name and "held/needed"; slots past the treasure's pieces are hidden.</summary>
    void Refresh(MsgEventParam param)
    {
        for (int i = 0; i < m_LabelPieceNames.Count && i < m_LabelPieceCounts.Count; i++)
        {
            bool shown = i < m_ListPieceID.Count;
            m_LabelPieceNames[i].gameObject.SetActive(shown);
            m_LabelPieceCounts[i].gameObject.SetActive(shown);
            if (shown)
            {
                BaseItem piece = ItemManager.getInstance().getItemTemplate(m_ListPieceID[i]);
                m_LabelPieceNames[i].text = piece.name;
                m_LabelPieceCounts[i].text = ItemManager.getInstance().GetItemCount(piece.tableId) + "/" + Mathf.Max(1, piece.NeedPieceNum);
            }
        }
    }

    void OnClickPiece(GameObject go)
    {
        int index = m_LabelPieceNames.FindIndex(label => label.gameObject == go);
        if (index >= 0 && index < m_ListPieceID.Count)
        {
            UIPopupErrorManager.GetInst().ShowTopDialog(DialogType.ItemDetail, ItemManager.getInstance().getItemTemplate(m_ListPieceID[index]));
        }
    }

    void OnClickCompose(GameObject go)
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        new CombinePiecesCardRequestInfo(m_iTreasureID, SanGuoLogin.UserName, SanGuoLogin.SSECRET_KEY).ToDictionary(ref parameters);
        SanGuoClient.GetActiveInst().Request(OperationCode.TreasureCombine, parameters, true, 0, false, true);
    }

    void OnComposeBack(MsgEventParam param)
    {
        CombinePiecesCardRequestInfo info = (CombinePiecesCardRequestInfo)param.objParam;
        UIPopupErrorManager.GetInst().ShowClientError(info.errorCode != 0 ? (ErrCodeEnum)info.errorCode : ErrCodeEnum.ComposeSuccess);
        Refresh(null);
    }

    void OnClickBack(GameObject go)
    {
        UIManager.GetIns().ShowUI(GameUIType.HomePage);
    }
}
