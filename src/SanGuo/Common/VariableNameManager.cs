/*
 * Maps each VerNameType value to a fixed string name through one shared instance. Callers get the
 * instance from GetInst and ask GetVarName for a name; while mInit is false, each lookup first
 * runs InitVarNameDic, which fills varNameDic through AddVar. AddVar keeps the first string
 * registered for a key, so repeated initialisation leaves the map unchanged. The stored strings
 * are written out literally rather than derived from the member names, and they often differ from
 * them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SanGuo.Common
{
/// <summary>
/// VerNameType is declared inside this class, so code outside it must name the enum
/// VariableNameManager.VerNameType.
/// </summary>
public class VariableNameManager
{
    /// <summary>
    /// Checked by GetVarName before each lookup; while it is false, every lookup runs
    /// InitVarNameDic again.
    /// </summary>
    private bool mInit = false;
    /// <summary>
    /// Holds one string per enum key and is filled only through AddVar.
    /// </summary>
    Dictionary<VerNameType, string> varNameDic = new Dictionary<VerNameType, string>();

    /// <summary>
    /// Protected, so other classes can reach the shared instance only through GetInst, though a
    /// subclass may still construct its own.
    /// </summary>
    protected VariableNameManager()
	{
	}

    /// <summary>
    /// Created when the class is first initialised, so GetInst never returns null; the dictionary
    /// stays empty until the first lookup or an explicit InitVarNameDic call.
    /// </summary>
    static VariableNameManager instance = new VariableNameManager();
    public static VariableNameManager GetInst()
    {
        return instance;
    }

    /// <summary>
    /// Fills the map on demand, then indexes it directly. Every VerNameType member is registered in
    /// InitVarNameDic, so only an integer cast to the enum outside its members makes the indexer
    /// throw KeyNotFoundException.
    /// </summary>
    public string GetVarName(VerNameType type)
    {
        if (!mInit)
        {
            InitVarNameDic();
        }    
        
        // Returns the registered string unchanged; for example, Label_CardPreviewInfo_CharName
        // gives "Label_PreviewCard_CharacterName", not the member name.
        return varNameDic[type];
    }

    /// <summary>
    /// The first registration wins: a second call with the same key leaves the stored name in place
    /// and returns false, instead of letting Dictionary.Add throw ArgumentException.
    /// </summary>
    bool AddVar( VerNameType type, string name)
    {
        if (!varNameDic.ContainsKey(type))
        {
            varNameDic.Add(type, name);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Public, so it can also be called before any lookup. It ignores AddVar's results, and running
    /// it again adds nothing because each key is already present.
    /// </summary>
    public void InitVarNameDic()
    {
        // The player-info names and the task title and AP-cost names below match their enum member
        // names exactly.
        AddVar(VerNameType.Label_PlayerInfo_Name, "Label_PlayerInfo_Name");
        AddVar(VerNameType.Label_PlayerInfo_Level, "Label_PlayerInfo_Level");
        AddVar(VerNameType.Label_PlayerInfo_Gold, "Label_PlayerInfo_Gold");
        AddVar(VerNameType.Label_PlayerInfo_Money, "Label_PlayerInfo_Money");
        AddVar(VerNameType.Label_PlayerInfo_Exp, "Label_PlayerInfo_Exp");
        AddVar(VerNameType.Label_PlayerInfo_Ap, "Label_PlayerInfo_Ap");
        AddVar(VerNameType.Label_PlayerInfo_Hp, "Label_PlayerInfo_Hp");
        AddVar(VerNameType.Label_PlayerInfo_Country, "Label_PlayerInfo_Country");

        AddVar(VerNameType.Label_TaskInfo_Title_1, "Label_TaskInfo_Title_1");
        AddVar(VerNameType.Label_TaskInfo_Title_2, "Label_TaskInfo_Title_2");
        AddVar(VerNameType.Label_TaskInfo_Title_3, "Label_TaskInfo_Title_3");
        AddVar(VerNameType.Label_TaskInfo_Title_4, "Label_TaskInfo_Title_4");
        AddVar(VerNameType.Label_TaskInfo_Title_5, "Label_TaskInfo_Title_5");
        AddVar(VerNameType.Label_TaskInfo_CostAp_1, "Label_TaskInfo_CostAp_1");
        AddVar(VerNameType.Label_TaskInfo_CostAp_2, "Label_TaskInfo_CostAp_2");
        AddVar(VerNameType.Label_TaskInfo_CostAp_3, "Label_TaskInfo_CostAp_3");
        AddVar(VerNameType.Label_TaskInfo_CostAp_4, "Label_TaskInfo_CostAp_4");
        AddVar(VerNameType.Label_TaskInfo_CostAp_5, "Label_TaskInfo_CostAp_5");
        // Card-preview labels are renamed: the CardPreviewInfo part becomes PreviewCard, and
        // CharName becomes CharacterName.
        AddVar(VerNameType.Label_CardPreviewInfo_CharName, "Label_PreviewCard_CharacterName");
        AddVar(VerNameType.Label_CardPreviewInfo_CardType, "Label_PreviewCard_CardType");
        AddVar(VerNameType.Label_CardPreviewInfo_CardLevel, "Label_PreviewCard_CardLevel");
        AddVar(VerNameType.Label_CardPreviewInfo_CardExp, "Label_PreviewCard_CardExp");
        AddVar(VerNameType.Label_CardPreviewInfo_CardAttack, "Label_PreviewCard_CardAttack");
        AddVar(VerNameType.Label_CardPreviewInfo_CardDefend, "Label_PreviewCard_CardDefend");
        AddVar(VerNameType.Label_CardPreviewInfo_CharDesc, "Label_PreviewCard_CharDesc");

        // Label_TaskInfo_TaskTitle maps to "Label_Task_Title", and Label_TaskInfo_Content maps to
        // "Label_Task_Content".
        AddVar(VerNameType.Label_TaskInfo_TaskTitle, "Label_Task_Title");
        AddVar(VerNameType.Label_TaskInfo_Content, "Label_Task_Content");

        AddVar(VerNameType.Slider_PlayerInfo_Exp, "Slider_PlayerInfo_Exp");
        AddVar(VerNameType.Slider_PlayerInfo_Ap, "Slider_PlayerInfo_Ap");
        AddVar(VerNameType.Slider_PlayerInfo_Hp, "Slider_PlayerInfo_Hp");
        // Unlike the three entries above, this name drops both CardPreviewInfo and Card:
        // "Slider_PreviewCard_Exp".
        AddVar(VerNameType.Slider_CardPreviewInfo_CardExp, "Slider_PreviewCard_Exp");

        // CharBackground and CharImage are shortened to "CharacterBck" and "CharacterImg" in the
        // stored names.
        AddVar(VerNameType.Sprite_CardPreviewInfo_CampType, "Sprite_PreviewCard_CampType");
        AddVar(VerNameType.Sprite_CardPreviewInfo_CharBackground, "Sprite_PreviewCard_CharacterBck");
        AddVar(VerNameType.Sprite_CardPreviewInfo_CharImage, "Sprite_PreviewCard_CharacterImg");

        // The stored name begins with "HPControl", with HP in capitals; dictionary keys and
        // strings are compared case-sensitively, so callers get exactly this spelling.
        AddVar(VerNameType.HpControl_PlayerInfo_Hp, "HPControl_PlayerInfo_Hp");
        // MoneyControl_DoTask stores only "MoneyControl".
        AddVar(VerNameType.MoneyControl_DoTask, "MoneyControl");

        // The task cost, reward and index names differ from their members; for example,
        // Label_TaskCost_AP maps to "Label_TaskContentCost_Ap".
        AddVar(VerNameType.Label_TaskCost_AP, "Label_TaskContentCost_Ap");
        AddVar(VerNameType.Label_TaskReward_Exp, "Label_Reward_Exp");
        AddVar(VerNameType.Label_TaskReward_Money, "Label_Reward_Money");
        AddVar(VerNameType.Label_TaskIndex, "Label_Task_Index");

        AddVar(VerNameType.Slider_TaskProgress_1, "Slider_TaskProgress_1");
        AddVar(VerNameType.Slider_TaskProgress_2, "Slider_TaskProgress_2");
        AddVar(VerNameType.Slider_TaskProgress_3, "Slider_TaskProgress_3");
        AddVar(VerNameType.Slider_TaskProgress_4, "Slider_TaskProgress_4");
        AddVar(VerNameType.Slider_TaskProgress_5, "Slider_TaskProgress_5");
        AddVar(VerNameType.Slider_Task_Progress, "Slider_Task_Progress");
        AddVar(VerNameType.Label_Task_Progress, "Label_Task_Progress");

        // Popup controls mostly map to a "UIPopup" prefix with the Control suffix dropped; for
        // example, PopupPKWinControl gives "UIPopupPKWin".
        AddVar(VerNameType.PopupPreviewCard_Reward, "UIPopupPreviewCard_Reward");
        AddVar(VerNameType.PopupRewardControl, "UIPopupReward");
        AddVar(VerNameType.PopupLevelUpControl, "UIPopupLevelUp");
        AddVar(VerNameType.PopupLowApControl, "UIPopupLowAp");
        AddVar(VerNameType.PopupPKLoseControl, "UIPopupPKLose");
        AddVar(VerNameType.PopupPKWinControl, "UIPopupPKWin");
        AddVar(VerNameType.PopupBattleQueueCompareControl, "UIPopupBattleQueueCompare");
        AddVar(VerNameType.PopupBattleConfrimControl, "UIPopupBattleConfirm");
        // PopupStrengthControl is registered with String.Empty, so its lookup succeeds and returns
        // an empty string.
        AddVar(VerNameType.PopupStrengthControl, string.Empty);
        // GridControl_DeathCardBag is registered among the popups here but follows the Grid_
        // naming.
        AddVar(VerNameType.GridControl_DeathCardBag, "Grid_DeathCardBag");
        AddVar(VerNameType.PopupCombineControl, "UIPopupCombine");

        AddVar(VerNameType.PopupControl_RechargeForm, "UIPopupRecharge");
        AddVar(VerNameType.PopupPreviewPiecesControl, "UIPopupPreviewCardPieces");
        // This key and the next both store "UICardPreview", so distinct keys can share one name.
        AddVar(VerNameType.CardPreviewControl, "UICardPreview");
        AddVar(VerNameType.PopupPreviewCard_HeroBag, "UICardPreview");

        // PopupControl_LowHp maps to "UIPopupNotEnoughHP", which is worded differently from the
        // member name.
        AddVar(VerNameType.PopupControl_LowHp, "UIPopupNotEnoughHP");
        AddVar(VerNameType.PopupControl_Queue, "UIPopupQueue");
        AddVar(VerNameType.PopupControl_QueueEdit, "UIPopupControl_BattleQueueCardEdit");
        AddVar(VerNameType.PopupControl_EquipmentPreview, "UIEquipmentPreview");
        AddVar(VerNameType.PopupControl_PopupHeroCardPreview, "UIPopupRoleCardPreview");
        AddVar(VerNameType.PopupControl_PopupEquipCardPreview, "UIPopupEquipmentCardPreview");
        AddVar(VerNameType.PopupControl_PopupMiniCardPreview, "UIPopupMiniCardPreview");
        AddVar(VerNameType.PopupControl_PopupPieceCardPreview, "UIPopupPieceCardPreview");
        // PopupControl_PackageForm stores "PackageItemList", with no UIPopup prefix.
        AddVar(VerNameType.PopupControl_PackageForm, "PackageItemList");

        
        // The bare GridControl member maps to the hero-card bag grid name "Grid_HeroCard_Bag".
        AddVar(VerNameType.GridControl, "Grid_HeroCard_Bag");
        AddVar(VerNameType.GridControl_PopupHeroCardBag, "Grid_PopupHeroCardBag");
        AddVar(VerNameType.GridControl_BattleArray, "Grid_BattleArray_Bag");
        AddVar(VerNameType.GridControl_Relive_CostBag, "Grid_Relive_CostCard");
        AddVar(VerNameType.GridControl_Relive_GenBag, "Grid_Relive_GenCard");
        AddVar(VerNameType.GridControl_CombinePiecesBag, "Grid_Pieces");
        AddVar(VerNameType.UIHostControl_HeroCardBag, "UI_Host_HeroCardBag");

        AddVar(VerNameType.GridControl_Strength, "Grid_Strength");
        AddVar(VerNameType.GridControl_SelectDeathCardBag, "Grid_SelectDeathCardBag");
        AddVar(VerNameType.GridControl_Relive, "Grid_Relive");
        AddVar(VerNameType.GridControl_CombinFormula, "Grid_CombinFormula");

        // The BagGrid names share a "UIBagGrid" stem with an optional suffix; the queue bag gets
        // the bare stem.
        AddVar(VerNameType.BagGridControl_QueueBag, "UIBagGrid");
		AddVar(VerNameType.BagGridControl_RelationBag, "UIBagGridRelation");
        AddVar(VerNameType.BagGridControl_QueueSelectEquipBag, "UIBagGridEquip");
		AddVar( VerNameType.BagGridControl_ChapterSelected, "UIBagGrid_ChapterSelected" );


        // The drag-page names follow no single pattern: BattleSelectPlayer maps to
        // "GOBattle_Player_Select" and BagList maps to "CommonBagListItem".
        AddVar(VerNameType.DragPageControl_BattleSelectPlayer, "GOBattle_Player_Select");
        AddVar(VerNameType.DragPageControl_BagList, "CommonBagListItem");

        AddVar(VerNameType.DragPageControl_Goods, "DragPage_Goods");

        // The UIHostControl popup members drop that prefix and store a UIPopup name instead.
        AddVar(VerNameType.UIHostControl_PopupHeroCardBag, "UIPopupHeroCardBag");
        AddVar(VerNameType.UIHostControl_PopupSelectEquipBag, "UIPopupSelectEquipBag");

        AddVar(VerNameType.PopupControl_CommonBag, "UIPopupCommonBag");
        AddVar(VerNameType.PopupControl_CommonCardPreviewForm, "CommonCardPreviewForm");
        // PopupControl_CommonBagListForm stores only "BagList".
        AddVar(VerNameType.PopupControl_CommonBagListForm, "BagList");

		// GridControl_SelectLevel stores "Grid_LevelSelect", with the two words in reverse order.
		AddVar( VerNameType.GridControl_SelectLevel, "Grid_LevelSelect" );
        // GridControl_SelectEquip stores "Grid_PopupSelectEquipBag" rather than a name built from
        // its member.
        AddVar(VerNameType.GridControl_SelectEquip, "Grid_PopupSelectEquipBag");
        AddVar(VerNameType.GridControl_EquipBag, "Grid_EquipBag");

        // The hero-card preview popup names mostly repeat the member name verbatim; the star
        // control replaces its UIStarControl prefix with UIStarLevel.
        AddVar(VerNameType.UIPopupControl_PreviewCard_HeroCard, "UIPopupControl_PreviewCard_HeroCard");
        AddVar(VerNameType.UILabel_PopupCtrl_PreviewCard_HeroCard_CardName, "UILabel_PopupCtrl_PreviewCard_HeroCard_CardName");
        AddVar(VerNameType.UILabel_PopupCtrl_PreviewCard_HeroCard_CardLevel, "UILabel_PopupCtrl_PreviewCard_HeroCard_CardLevel");
        AddVar(VerNameType.UILabel_PopupCtrl_PreviewCard_HeroCard_CardAttack, "UILabel_PopupCtrl_PreviewCard_HeroCard_CardAttack");
        AddVar(VerNameType.UILabel_PopupCtrl_PreviewCard_HeroCard_CardDefend, "UILabel_PopupCtrl_PreviewCard_HeroCard_CardDefend");
        AddVar(VerNameType.UIStarControl_PopupCtrl_PreviewCard_HeroCard_CardStarLevel, "UIStarLevel_PopupCtrl_PreviewCard_HeroCard_CardStarLevel");
        AddVar(VerNameType.UISlider_PopupCtrl_PreviewCard_HeroCard_CardExp, "UISlider_PopupCtrl_PreviewCard_HeroCard_CardExp");
        AddVar(VerNameType.UISprite_PopupCtrl_PreviewCard_HeroCard_CardCampFlag, "UISprite_PopupCtrl_PreviewCard_HeroCard_CardCampFlag");
        AddVar(VerNameType.UISprite_PopupCtrl_PreviewCard_HeroCard_CardImage, "UISprite_PopupCtrl_PreviewCard_HeroCard_CardImage");
        // UISprite_PopupCtrl_BuyConfirm maps to the popup name "UIPopupBuyConfirm", not a
        // sprite-style name.
        AddVar(VerNameType.UISprite_PopupCtrl_BuyConfirm, "UIPopupBuyConfirm");

        // ODynamicImage_PlayerInfo_PlayerIconID maps to "DynamicImg_Head".
        AddVar(VerNameType.ODynamicImage_PlayerInfo_PlayerIconID, "DynamicImg_Head");

        AddVar(VerNameType.Group_BottomButton, "GameGroups_BottomButtons");

        AddVar(VerNameType.Group_SanGuoBoard, "SanGuoBoard");

		// This is the last registration. A member added to VerNameType also needs an AddVar call
		// here, or GetVarName throws KeyNotFoundException for it.
		AddVar ( VerNameType.Panel_EffectNode, "PanelEffect" );
    }

    /// <summary>
    /// Members take implicit values from their position, starting at 0, so inserting a member
    /// shifts the numeric value of every member after it. The dictionary keys on these values, so
    /// the registration order in InitVarNameDic does not matter.
    /// </summary>
    public enum VerNameType
    {
        Label_PlayerInfo_Name,
        Label_PlayerInfo_Level,
        Label_PlayerInfo_Gold,
        Label_PlayerInfo_Money,
        Label_PlayerInfo_Exp,
        Label_PlayerInfo_Ap,
        Label_PlayerInfo_Hp,
        Label_PlayerInfo_Country,

        Label_TaskInfo_Title_1,
        Label_TaskInfo_Title_2,
        Label_TaskInfo_Title_3,
        Label_TaskInfo_Title_4,
        Label_TaskInfo_Title_5,
        Label_TaskInfo_CostAp_1,
        Label_TaskInfo_CostAp_2,
        Label_TaskInfo_CostAp_3,
        Label_TaskInfo_CostAp_4,
        Label_TaskInfo_CostAp_5,
        Label_TaskInfo_TaskTitle,
        Label_TaskInfo_Content,

        Label_TaskCost_AP,
        Label_TaskReward_Exp,
        Label_TaskReward_Money,
        Label_TaskIndex,


        Label_CardPreviewInfo_CharName,
        Label_CardPreviewInfo_CardLevel,
        Label_CardPreviewInfo_CardExp,
        Label_CardPreviewInfo_CardAttack,
        Label_CardPreviewInfo_CardDefend,
        Label_CardPreviewInfo_CardType,
        Label_CardPreviewInfo_CharDesc,

        Slider_PlayerInfo_Exp,
        Slider_PlayerInfo_Ap,
        Slider_PlayerInfo_Hp,
        Slider_TaskProgress_1,
        Slider_TaskProgress_2,
        Slider_TaskProgress_3,
        Slider_TaskProgress_4,
        Slider_TaskProgress_5,
        Slider_CardPreviewInfo_CardExp,
        Slider_Task_Progress,
        Label_Task_Progress,

        Sprite_CardPreviewInfo_CampType,
        Sprite_CardPreviewInfo_CharBackground,
        Sprite_CardPreviewInfo_CharImage,

        HpControl_PlayerInfo_Hp,

        MoneyControl_DoTask,

        PopupRewardControl,
        PopupLevelUpControl,
        PopupLowApControl,
        PopupPKLoseControl,
        PopupPKWinControl,
        PopupBattleQueueCompareControl,
        PopupBattleConfrimControl,
        PopupStrengthControl,
        PopupCombineControl,
        PopupPreviewPiecesControl,
        CardPreviewControl,
        PopupPreviewCard_Reward,
        PopupPreviewCard_HeroBag,

        PopupControl_LowHp,
        PopupControl_Queue,
        PopupControl_QueueEdit,
        PopupControl_EquipmentPreview,
        PopupControl_PopupHeroCardPreview,
        PopupControl_PopupEquipCardPreview,
        PopupControl_PopupMiniCardPreview,
        PopupControl_PopupPieceCardPreview,
        PopupControl_CommonBag,
        PopupControl_CommonCardPreviewForm,
        PopupControl_CommonBagListForm,
        PopupControl_RechargeForm,
        PopupControl_PackageForm,

        GridControl,
        GridControl_PopupHeroCardBag,
        GridControl_BattleArray,
        GridControl_Strength,
        GridControl_SelectDeathCardBag,
        GridControl_Relive,

        GridControl_DeathCardBag,
        GridControl_CombinFormula,
        GridControl_Relive_CostBag,
        GridControl_Relive_GenBag,
        GridControl_CombinePiecesBag,

		GridControl_SelectLevel,
        GridControl_SelectEquip,
        GridControl_EquipBag,

        BagGridControl_QueueBag,
		BagGridControl_RelationBag,
        BagGridControl_QueueSelectEquipBag,
		BagGridControl_ChapterSelected,

        UIHostControl_HeroCardBag,
        UIHostControl_PopupHeroCardBag,
        UIHostControl_PopupSelectEquipBag,

        DragPageControl_BattleSelectPlayer,
        DragPageControl_BagList,

        DragPageControl_Goods,

        UIPopupControl_PreviewCard_HeroCard,
        UILabel_PopupCtrl_PreviewCard_HeroCard_CardName,
        UILabel_PopupCtrl_PreviewCard_HeroCard_CardLevel,
        UILabel_PopupCtrl_PreviewCard_HeroCard_CardAttack,
        UILabel_PopupCtrl_PreviewCard_HeroCard_CardDefend,
        UIStarControl_PopupCtrl_PreviewCard_HeroCard_CardStarLevel,
        UISlider_PopupCtrl_PreviewCard_HeroCard_CardExp,
        UISprite_PopupCtrl_PreviewCard_HeroCard_CardCampFlag,
        UISprite_PopupCtrl_PreviewCard_HeroCard_CardImage,
        UISprite_PopupCtrl_BuyConfirm,

        ODynamicImage_PlayerInfo_PlayerIconID,


        Group_BottomButton,
        Group_SanGuoBoard,

		Panel_EffectNode,
    }

}
}
