/*
 * Shows one special reward's name, icon, claimed mark and progress bar. InitSpcialCommondity picks
 * the name and icon source by the reward's gift type and records the item id on the head. Clicking
 * the head opens the award detail popup through the delegate registered in Awake and removed in
 * OnDestroy.
 */
using Assets.Script.Common;
using Assets.Script.Controls.NewUICode.Head;
using Assets.Script.Item.Model;
using UnityEngine;
using Assets.Script.Item;

public class UISpecialCommondity : MonoBehaviour {
    public UILabel lbName;
    public UILabel lbProgress;
    public UISlider slider;
    public UIHead head;

    public GameObject btnGetReward;
    public GameObject btnPreview;
    public GameObject m_GObjHaveGetPrompt;
    public RewardManager.GameRewardInfo curSpcialReward;
    void Awake()
    {
        head.RegisterClickHeadDelegate(OnClickAwardIcon);                     
    }

    void OnDestroy()
    {
        head.RemoveClickHeadDelegate(OnClickAwardIcon);
    }

    public void InitSpcialCommondity(RewardManager.GameRewardInfo info)
    {
        curSpcialReward = info;
        int index = 0;
        // A null reward still clears curSpcialReward but leaves every widget as it was.
        if (curSpcialReward == null)
            return;
        CommonToolScript.SetGameObjectActive(m_GObjHaveGetPrompt, info.GetState() == RewardState.Done);
        switch ((AwardType)info.m_GiftType)
        {
            case AwardType.Equip:
                // int.Parse throws on a non-numeric item id string, so each branch that parses
                // expects a numeric id.
                EquipTemplateInfo equipInfo = EquipManager.GetInst().GetEquipTemplateInfo(int.Parse(info.m_nRewardItemId));
                if(equipInfo != null)
                {
                    lbName.text = equipInfo.name;
                    head.SetShowHead(equipInfo.imageHeadId);
                    head.ShowQuality(equipInfo.quality);
                    index = int.Parse(info.m_nRewardItemId);
                }
                
                break;
            case AwardType.BattlePoint:
                //需要头像
                lbName.text = info.m_szDesc;
                head.SetShowItem(info.m_nHeadId);
                index = int.Parse(info.m_nRewardItemId);
                break;
            case AwardType.UsedProp:
                BaseItem propInfo = ItemManager.getInstance().getItemTemplate(int.Parse(info.m_nRewardItemId));
                if(propInfo != null)
                {
                    lbName.text = propInfo.name;
                    head.SetShowItem(propInfo.nImage);
                    index = int.Parse(info.m_nRewardItemId);
                }               
                break;
            case AwardType.EquipChip:
                BaseItem pieceInfo = ItemManager.getInstance().getItemTemplate(int.Parse(info.m_nRewardItemId));
                if (pieceInfo != null)
                {
                    lbName.text = pieceInfo.name;
                    // An equipment piece shows the equipment it belongs to, found through the
                    // piece's cardId, and the head index becomes that cardId rather than the piece
                    // id.
                    EquipTemplateInfo equip = EquipManager.GetInst().GetEquipTemplateInfo(pieceInfo.cardId);
                    if (equip != null)
                    {
                        head.SetShowHead(equip.imageHeadId);
                        head.ShowQuality(equip.quality);
                        index = pieceInfo.cardId;
                    }
                }              
                break;
            default:
                break;
        }
        head.m_AwardType = (AwardType)info.m_GiftType;
        // index stays 0 when the gift type matches no case or a lookup fails.
        head.index = index;
        head.m_iIsOnlyId = 0;
        int itotalProgress = info.m_nTotalProgress;
        // Progress is clamped to the total, so for example 150 of 100 fills the bar and 40 of 100
        // gives 0.4; the division is in floats, so a zero total does not throw.
        int itargetProgress = Mathf.Min(info.m_nCurProgress, itotalProgress);

        slider.sliderValue = (float)itargetProgress / (float)itotalProgress;

        // The label's left number comes from the character's mPVPointAll, not from the reward's
        // own current progress.
        lbProgress.text = CharacterManager.GetInst().GetCharacterInfo().mPVPointAll + "/" + itotalProgress;
    }

    void OnClickAwardIcon(long index, AwardType awardType, long count, int onlyId)
    {
        UIPopupErrorManager.GetInst().OpenAwardDetail(index, count, awardType, onlyId);

    }
}
