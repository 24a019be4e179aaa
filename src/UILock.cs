/*
 * Component on a lock overlay that greys out, hides or blocks its parent UI element and the
 * parent's descendants while a feature is still locked. currName selects, through SetLockByName, a
 * display mode, a lock value, a tip text and a term. RefreshInfo then asks NewhandLeadManager
 * whether the element is still locked, and SetSpriteLock applies the colours, visibility and
 * colliders. The state is recomputed whenever the object is enabled, whenever the main-player-info
 * refresh event fires while it is enabled, and on SetNewLock. Clicking the overlay shows the
 * stored tip unless the mode is Hide.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 功能解锁控制类
/// </summary>
public class UILock : MonoBehaviour
{
    /// <summary>
    /// Public so it can be set on the component before it is enabled, because OnEnable applies
    /// whatever value is here.
    /// </summary>
    public LockName currName;

    /// <summary>
    /// currType, currValue, currTip and currTerm are written only by SetLockTool, apart from the
    /// Awake default tip. RefreshInfo and ClickLockSprite read them.
    /// </summary>
    private LockType currType;
    private int currValue;
    private LockTerm currTerm = LockTerm.Task;
    private string currTip = string.Empty;
    private GameObject spriteObj;


    /// <summary>
    /// Filled once in Awake from the parent's hierarchy plus the parent itself, so children added
    /// later are not greyed or hidden.
    /// </summary>
    List<GameObject> sonObjs = new List<GameObject>();

    void Awake()
    {
        // Awake needs a child named exactly "Sprite Lock"; without one, the .gameObject access
        // throws.
        spriteObj = transform.FindChild("Sprite Lock").gameObject;
        UIHelper.GetAllChildren(transform.parent.gameObject, ref sonObjs);
        // The parent is added explicitly so its own sprite, label and collider are also recoloured
        // and toggled.
        sonObjs.Add(transform.parent.gameObject);
        // Unity requires the "UILock" tag to be defined in the project's tag list.
        tag = "UILock";

        // Generic locked message, kept only until a SetLockByName case overwrites it through
        // SetLockTool.
        currTip = UIHelper.GetString(ErrCodeEnum.FunctionIsLocked);
    }

    void Start()
    {
        // The click reaches this handler only while this object's collider is enabled, which
        // SetSpriteLock allows only in the locked state.
        UIEventListener.Get(gameObject).onClick = ClickLockSprite;
    }

    void OnEnable()
    {
        // Registration here is paired with the unregistration in OnDisable, so only enabled locks
        // react to player-info refreshes.
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_RefreshMainPlayerInfo, this.SetLockByNameConvert);

        // Recomputed on every enable because refresh events sent while the object was disabled
        // were never received.
        SetLockByName(currName);
    }

    void OnDisable()
    {
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_RefreshMainPlayerInfo, this.SetLockByNameConvert);
    }

    /// <summary>
    /// Adapts the event callback signature; the event parameter is ignored and the stored currName
    /// is reapplied.
    /// </summary>
    public void SetLockByNameConvert(MsgEventParam param)
    {
        SetLockByName(currName);
    }

    /// <summary>
    /// Changes which feature this lock guards and applies the result immediately.
    /// </summary>
    public void SetNewLock(LockName lockName)
    {
        currName = lockName;
        SetLockByName(currName);
    }

    /// <summary>
    /// Each case only records settings through SetLockTool. Names with no case, and ANone, keep the
    /// previously stored settings. RefreshInfo still runs afterwards in every case.
    /// </summary>
    public void SetLockByName(LockName lockName)
    {
        switch (lockName)
        {
            // No settings are recorded here, so RefreshInfo evaluates the type, value and term
            // left from an earlier call, or the field defaults.
            case LockName.ANone: // 空的或者其他
                UIPopupErrorManager.GetInst().ShowClientError(
                    transform.parent.name + UIHelper.GetString(ErrCodeEnum.ObjectNotLockType), DialogType.Error);
                break;

            // Hide mode: while locked, the whole element disappears instead of being greyed.
            case LockName.NameHaveNotOpenAndNotShow: // 没有开启，并且不显示
                SetLockTool(LockType.Hide, LockNameValue.NameHaveNotOpenAndNotShow, UIHelper.GetString(ErrCodeEnum.HaveNotOpen), LockTerm.HaveNotOpen);
                break;

            case LockName.NameHaveNotOpenButShow: // 没有开启，但是显示
                SetLockTool(LockType.Lock, LockNameValue.NameHaveNotOpenButShow, UIHelper.GetString(ErrCodeEnum.HaveNotOpen), LockTerm.HaveNotOpen);
                break;

            case LockName.BingFa: // 兵法
                SetLockTool(LockType.Lock, LockNameValue.BingFa, UIHelper.GetString(ErrCodeEnum.LockBinFa), LockTerm.Task);
                break;

            case LockName.GuiJiang: // 鬼将
                SetLockTool(LockType.Lock, LockNameValue.GuiJiang, UIHelper.GetString(ErrCodeEnum.LockGui), LockTerm.Task);
                break;

            case LockName.HaoYouZhanDou: // 好友战斗
                SetLockTool(LockType.Lock, LockNameValue.HaoYouZhanDou, UIHelper.GetString(ErrCodeEnum.LockFriendFight), LockTerm.Task);
                break;

            case LockName.HuanJiang: // 换将
                SetLockTool(LockType.Lock, LockNameValue.HuanJiang, UIHelper.GetString(ErrCodeEnum.LockChangeDetail), LockTerm.Task);
                break;

            case LockName.JiaoChang: // 校场
                SetLockTool(LockType.Lock, LockNameValue.JiaoChang, UIHelper.GetString(ErrCodeEnum.FunctionNotOpened), LockTerm.Task);
                break;

            case LockName.JiChengTianFu: // 继承天赋
                SetLockTool(LockType.Lock, LockNameValue.GuiJiang, UIHelper.GetString(ErrCodeEnum.LockTalent), LockTerm.Task);
                break;

            case LockName.QiuJiangYuanBao: // 求将元宝
                SetLockTool(LockType.Lock, LockNameValue.QiuJiangYuanBao, UIHelper.GetString(ErrCodeEnum.LockGold), LockTerm.Task);
                break;

            case LockName.QiuJiangYuanZhu: // 求将援助
                SetLockTool(LockType.Lock, LockNameValue.QiuJiangYuanZhu, UIHelper.GetString(ErrCodeEnum.LockFriend), LockTerm.Task);
                break;

            // OnlyHideSelf: while locked, the element is left as it is and only the overlay sprite
            // is hidden.
            case LockName.ShuangBeiSu: // 双倍速
                SetLockTool(LockType.OnlyHideSelf, LockNameValue.ShuangBeiSu, UIHelper.GetString(ErrCodeEnum.LockTask), LockTerm.Task);
                break;

            case LockName.TiaoGuo: // 跳过
                SetLockTool(LockType.OnlyHideSelf, LockNameValue.ShuangBeiSu, UIHelper.GetString(ErrCodeEnum.LockSkip), LockTerm.Task);
                break;

            case LockName.WaiZhuan: // 外传
                SetLockTool(LockType.Lock, LockNameValue.WaiZhuan, UIHelper.GetString(ErrCodeEnum.LockWaiZhuan), LockTerm.Task);
                break;

            case LockName.WuDouZhuan: // 武斗传
                // Collider mode: greyed and visible with colliders on, but the lock sprite is
                // hidden.
                SetLockTool(LockType.Collider, LockNameValue.WuDouZhuan, UIHelper.GetString(ErrCodeEnum.LockWudou), LockTerm.Task);
                break;

            case LockName.ZhangHaoJiangLi: // 账号奖励
                // The only case that checks LockTerm.Level instead of Task or HaveNotOpen.
                SetLockTool(LockType.Hide, LockNameValue.ZhangHaoJiangLi, UIHelper.GetString(ErrCodeEnum.LockAccount), LockTerm.Level);
                break;

            case LockName.ZhenRong: // 阵容
                SetLockTool(LockType.Lock, LockNameValue.QiuJiangYuanBao, UIHelper.GetString(ErrCodeEnum.LockBuZHen), LockTerm.Task);
                break;
            case LockName.LianHuaLu:
                SetLockTool(LockType.Lock, LockNameValue.LianHuaLu, UIHelper.GetString(ErrCodeEnum.LockLianHuaLu), LockTerm.Task);
                break;
            case LockName.Acitivty:
                SetLockTool(LockType.Lock, LockNameValue.Acitivty, UIHelper.GetString(ErrCodeEnum.LockActivcty), LockTerm.Task);
                break;
            case LockName.NameEquipSmelt:
                SetLockTool(LockType.Lock, LockNameValue.LianHuaLu, UIHelper.GetString(ErrCodeEnum.LockNameEquipSmelt), LockTerm.Task);
                break;
            case LockName.NameEquipStrength:
                SetLockTool(LockType.Lock, LockNameValue.NameTeamEquip, UIHelper.GetString(ErrCodeEnum.LockNameEquipStrength), LockTerm.Task);
                break;

            case LockName.NameEquipTiLian:
                SetLockTool(LockType.Lock, LockNameValue.LianHuaLu, UIHelper.GetString(ErrCodeEnum.LockNameEquipTiLian), LockTerm.Task);
                break;

            case LockName.NameJiangCombine:
                SetLockTool(LockType.Lock, LockNameValue.NameJiangCombine, UIHelper.GetString(ErrCodeEnum.LockNameJiangCombine), LockTerm.Task);
                break;

            case LockName.NameJiangReplace:
                SetLockTool(LockType.Lock, LockNameValue.QiuJiangYuanBao, UIHelper.GetString(ErrCodeEnum.LockChangeDetail), LockTerm.Task);
                break;
            case LockName.NameJiangUpGrade:
                SetLockTool(LockType.Lock, LockNameValue.ShuangBeiSu, UIHelper.GetString(ErrCodeEnum.LockNameJiangUpGrade), LockTerm.Task);
                break;
            case LockName.NameJiangUpStar:
                SetLockTool(LockType.Lock, LockNameValue.ShuangBeiSu, UIHelper.GetString(ErrCodeEnum.LockNameJiangUpStar), LockTerm.Task);
                break;

            case LockName.NameQiuJiangChiHun:
                SetLockTool(LockType.Lock, LockNameValue.GuiJiang, UIHelper.GetString(ErrCodeEnum.LockNameQiuJiangChiHun), LockTerm.Task);
                break;

            case LockName.NameReward:
                SetLockTool(LockType.Lock, LockNameValue.NameReward, UIHelper.GetString(ErrCodeEnum.LockNameReward), LockTerm.Task);
                break;

            case LockName.NameSkill:
                SetLockTool(LockType.Lock, LockNameValue.NameSkill, UIHelper.GetString(ErrCodeEnum.LockNameSkill), LockTerm.Task);
                break;

            case LockName.NameTeamEquip:
                SetLockTool(LockType.Lock, LockNameValue.NameTeamEquip, UIHelper.GetString(ErrCodeEnum.LockNameTeamEquip), LockTerm.Task);
                break;

            case LockName.NameFriendOpen:
                SetLockTool(LockType.Lock, LockNameValue.HaoYouZhanDou, UIHelper.GetString(ErrCodeEnum.LockNameFriendOpen), LockTerm.Task);
                break;

            case LockName.NameHelp:
                SetLockTool(LockType.Hide, LockNameValue.NameSkill, UIHelper.GetString(ErrCodeEnum.LockNameHelp), LockTerm.Task);
                break;

            case LockName.NameImprove:
                SetLockTool(LockType.Hide, LockNameValue.NameSkill, UIHelper.GetString(ErrCodeEnum.LockNameImprove), LockTerm.Task);
                break;

            case LockName.NameSellEquip:
                SetLockTool(LockType.Lock, LockNameValue.NameTeamEquip, UIHelper.GetString(ErrCodeEnum.LockNameSellEquip), LockTerm.Task);
                break;

            case LockName.NameSellWuJiang:
                SetLockTool(LockType.Lock, LockNameValue.NameReward, UIHelper.GetString(ErrCodeEnum.LockNameSellWuJiang), LockTerm.Task);
                break;
            case LockName.NamePartner:
                SetLockTool(LockType.Hide, LockNameValue.NameTeamEquip, UIHelper.GetString(ErrCodeEnum.LockNameSellWuJiang), LockTerm.Task);
                break;

            case LockName.NameThreeSpeed:
                SetLockTool(LockType.OnlyHideSelf, LockNameValue.NameThreeSpeed, UIHelper.GetString(ErrCodeEnum.LockNameThreeSpeed), LockTerm.Task);
                break;
            case LockName.NameXunBao:
                SetLockTool(LockType.Lock, LockNameValue.NameXunBao, UIHelper.GetString(ErrCodeEnum.LockNameXunBao), LockTerm.Task);
                break;
            case LockName.NameQiYuan:
                SetLockTool(LockType.Lock, LockNameValue.NameQiYuan, UIHelper.GetString(ErrCodeEnum.LockNameQiYuan), LockTerm.Task);
                break;

            case LockName.NameCapatureTreasure: // 夺宝
                SetLockTool(LockType.Lock, LockNameValue.NameCapatureTreasure, UIHelper.GetString(ErrCodeEnum.LockNameCapatureTreasure), LockTerm.Task);
                break;

            case LockName.NameAttackPrepare: // 进攻准备界面
                SetLockTool(LockType.Lock, LockNameValue.ShuangBeiSu, UIHelper.GetString(ErrCodeEnum.LockNameAttackPrepare), LockTerm.Task);
                break;

            case LockName.NameSelectReinforcements: // 武将选择界面 
                SetLockTool(LockType.Lock, LockNameValue.ShuangBeiSu, UIHelper.GetString(ErrCodeEnum.LockNameSelectReinforcements), LockTerm.Task);
                break;

            case LockName.NameLevelReward: // 等级奖励
                SetLockTool(LockType.Lock, LockNameValue.NameReward, UIHelper.GetString(ErrCodeEnum.LockNameLevelReward), LockTerm.Task);
                break;
            case LockName.NameTeamFangJu: // 部队方剧
                SetLockTool(LockType.Lock, LockNameValue.NameTeamFangJu, UIHelper.GetString(ErrCodeEnum.LockNameTeamFangJu), LockTerm.Task);
                break;
            case LockName.NameTeamTreasure: // 部队宝物
                SetLockTool(LockType.Lock, LockNameValue.NameCapatureTreasure, UIHelper.GetString(ErrCodeEnum.LockNameTeamTreasure), LockTerm.Task);
                break;
            case LockName.NameTeamZuoQi: // 部队坐骑
                SetLockTool(LockType.Lock, LockNameValue.NameTeamZuoQi, UIHelper.GetString(ErrCodeEnum.LockNameTeamZuoQi), LockTerm.Task);
                break;
            case LockName.NameYongWuLu: // 勇武录
                SetLockTool(LockType.Lock, LockNameValue.NameYongWuLu, UIHelper.GetString(ErrCodeEnum.LockNameYongWuLu), LockTerm.Task);
                break;
            case LockName.NameTreasureStrength: // 宝物录
                SetLockTool(LockType.Lock, LockNameValue.NameTreasureStrength, UIHelper.GetString(ErrCodeEnum.LockNameTreasureStrength), LockTerm.Task);
                break;
            case LockName.NameTreasureLight: // 宝物开光
                SetLockTool(LockType.Lock, LockNameValue.NameTreasureLight, UIHelper.GetString(ErrCodeEnum.LockNameTreasureLight), LockTerm.Task);
                break;
            case LockName.NameTreasureXiLian: // 宝物洗练
                SetLockTool(LockType.Lock, LockNameValue.NameTreasureLight, UIHelper.GetString(ErrCodeEnum.LockNameTreasureXiLian), LockTerm.Task);
                break;
            case LockName.NameStrengthWuJiang: // 强化武将
                SetLockTool(LockType.Lock, LockNameValue.Acitivty, UIHelper.GetString(ErrCodeEnum.LockNameStrengthWuJiang), LockTerm.Task);
                break;
            case LockName.NameSaoDang: // 扫荡
                SetLockTool(LockType.Lock, LockNameValue.NameSaoDang, UIHelper.GetString(ErrCodeEnum.LockNameSaoDang), LockTerm.Task);
                break;
            case LockName.NameTask: // 任务
                SetLockTool(LockType.Lock, LockNameValue.QiuJiangYuanBao, UIHelper.GetString(ErrCodeEnum.LockNameTask), LockTerm.Task);
                break;
            case LockName.NameConditionOfUseBossOrder: // BOSS令牌
                SetLockTool(LockType.Lock, LockNameValue.GuiJiang, UIHelper.GetString(ErrCodeEnum.ConditionOfUseBossOrder), LockTerm.Task);
                break;
            case LockName.NameTreasureSell: // 宝物-出售
                SetLockTool(LockType.Lock, LockNameValue.NameCapatureTreasure, UIHelper.GetString(ErrCodeEnum.LockNameTreasureSell), LockTerm.Task);
                break;
            default:
                break;
        }
        RefreshInfo();
    }

    void RefreshInfo()
    {
        // When isInstallLock is false, every lock is treated as open, whatever IsLockUI reports.
        bool isLock = NewhandLeadManager.GetInstance().IsLockUI(gameObject, currValue, currTerm);
        if (!NewhandLeadManager.GetInstance().isInstallLock)
            isLock = false;
        if (isLock)
        {
            // The spriteObj.SetActive call after SetSpriteLock must stay after it, because
            // SetSpriteLock(true, ...) ends by activating the overlay and each case then overrides
            // that. Lock shows it; Hide and Collider hide it.
            switch (currType)
            {
                case LockType.Lock:
                    SetSpriteLock(true, true);
                    spriteObj.SetActive(true);
                    break;
                case LockType.Hide:
                    SetSpriteLock(true, false);
                    spriteObj.SetActive(false);
                    break;
                case LockType.Collider:
                    SetSpriteLock(true, true);
                    spriteObj.SetActive(false);
                    break;
                case LockType.OnlyHideSelf:
                    // SetSpriteLock is not called here, so the children's colours, visibility and
                    // colliders and this object's collider keep whatever state they had before.
                    spriteObj.SetActive(false);
                    break;
                default:
                    break;
            }
        }
        else
        {
            // Unlocked: colours go back to white, children are shown, and this object's collider
            // and the overlay are turned off.
            SetSpriteLock( false, true);
        }
    }

    /// <summary>
    /// isLock picks the colour (gray or white) and isShow picks whether each child is active and
    /// its BoxCollider enabled. For example, Hide mode calls (true, false): children turn gray,
    /// then are deactivated and lose their colliders.
    /// </summary>
    public void SetSpriteLock(bool isLock, bool isShow) 
    {
        foreach (GameObject obj in sonObjs)
        {
            UISprite sprite = obj.GetComponent<UISprite>();
            UISlicedSprite slicedSprite = obj.GetComponent<UISlicedSprite>();
            UITexture texture = obj.GetComponent<UITexture>();
            UILabel label = obj.GetComponent<UILabel>();
            BoxCollider boxCollider = obj.GetComponent<BoxCollider>();
            Color color = Color.white;
            if (isLock)
            {
                color = Color.gray;
            }
            if (sprite)
            {
                sprite.color = color;
            }
            if (slicedSprite)
            {
                slicedSprite.color = color;
            }
            if (texture)
            {
                texture.color = color;
            }
            if (label)
            {
                label.color = color;
            }
            //容错6，7，8对号
            if (obj.name == "Sprite 0" || obj.name == "Sprite 1" || obj.name == "Sprite 2" ||
                obj.name == "Sprite 3" || obj.name == "Sprite 4" || obj.name == "Sprite 5" ||
                obj.name == "Sprite 6" || obj.name == "Sprite 7" || obj.name == "Sprite 8" ||
                obj.name == "Sprite 9" || obj.name == "Sprite 10")
            {
                
            }
            else
            {
                // Objects named "Sprite 0" through "Sprite 10" skip this block, so they are
                // recoloured but their active state and colliders are left untouched.
                if (sprite)
                {
                    sprite.gameObject.SetActive(isShow);
                }
                if (slicedSprite)
                {
                    slicedSprite.gameObject.SetActive(isShow);
                }
                if (texture)
                {
                    texture.gameObject.SetActive(isShow);
                }
                if (label)
                {
                    label.gameObject.SetActive(isShow);
                }
                // Child colliders follow isShow, so they stay on in the Lock and Collider modes
                // and go off in Hide mode.
                if (boxCollider!=null)
                {
                    boxCollider.enabled = isShow;
                }
            }
                                
        }

        // This object's own collider is on only while locked, so the overlay takes clicks for
        // ClickLockSprite. The component needs a collider, or this line throws.
        gameObject.collider.enabled = isLock;
        spriteObj.SetActive(isLock);
        // The overlay is reset to white after the loop, which greys every UISprite in sonObjs, in
        // case it was among them.
        spriteObj.GetComponent<UISprite>().color = Color.white;
    }

    /// <summary>
    /// 设置用哪个工具解锁
    /// </summary>
    /// <param name="type">锁类型</param>
    /// <param name="value">名称</param>
    /// <param name="tip">解锁时提示</param>
    void SetLockTool(LockType type, LockNameValue value, string tip, LockTerm term = LockTerm.Task)
    {
        // Only stores the settings; nothing on screen changes until RefreshInfo runs.
        currType = type;
        currValue = (int)value;
        currTip = tip;
        currTerm = term;
    }

    public bool IsLockTool()
    {
        // Returns the raw IsLockUI result without the isInstallLock override that RefreshInfo
        // applies. It can therefore report locked while the display shows unlocked.
        bool isLock = NewhandLeadManager.GetInstance().IsLockUI(gameObject, currValue, currTerm);
        return isLock;
    }

    public void ClickLockSprite(GameObject obj)
    {
        // Hide mode shows no message; every other mode shows the tip stored by SetLockTool, or the
        // Awake default.
        if (currType != LockType.Hide)
            UIPopupErrorManager.GetInst().ShowClientError(currTip, DialogType.Error);
    }
}
