/*
 * Turns a button release into one of many static events, chosen by the eventType set on each
 * button. Every PushButtonEvent instance raises into the same shared events, so a subscriber added
 * with += hears every button set to that type and never needs a reference to the button itself.
 * OnPress reads eventType, checks that the matching event has at least one handler, and invokes it
 * synchronously. Six of the events receive the button's paramters value and one receives its obj,
 * while the rest carry no data. A press-down, or a type with no case, raises nothing.
 */
using SanGuo.Common;
using UnityEngine;

/// <summary>
/// One component per button. Its only state is the three inspector values eventType, obj and
/// paramters, read fresh on each release, so changing them at runtime changes what the next release
/// sends.
/// </summary>
public class PushButtonEvent : MonoBehaviour
{
    /// <summary>
    /// Left at ButtonClick_Unknown, the button does nothing, because that value has no case in
    /// OnPress and drops to default.
    /// </summary>
    public ButtonEventType eventType = ButtonEventType.ButtonClick_Unknown;
    // 声明需要的事件
    #region EventDelegate
    // 委托   
    public delegate void Delegate_ButtonClicked_PopupLevelUp_Confirm();

    /// <summary>
    /// Static, so this event belongs to the class rather than to any button: it outlives individual
    /// buttons, and a handler stays in its invocation list until it is removed with -=.
    /// </summary>
    public static event Delegate_ButtonClicked_PopupLevelUp_Confirm EvnBC_PopupLevelUp_Confirm;

    public delegate void Delegate_ButtonClicked_PopupLowAp_Confirm();

    /// <summary>
    /// Raised only by buttons whose eventType is ButtonClick_PopupLowAp_Confirm. Like every
    /// parameterless event here, it tells handlers nothing about which button fired, so they must
    /// get any context from elsewhere.
    /// </summary>
    public static event Delegate_ButtonClicked_PopupLowAp_Confirm EvnBC_PopupLowAp_Confirm;


    public delegate void Delegate_ButtonClicked_DoTask_Confirm();

    /// <summary>
    /// Raised for ButtonClick_DoTask_Confirm; several such buttons all feed this one event.
    /// </summary>
    public static event Delegate_ButtonClicked_DoTask_Confirm EvnBC_DoTask_Confirm;


    //预览卡牌
    public delegate void Delegate_ButtonClicked_CardPreview_Confirm();

    /// <summary>
    /// Raised for ButtonClick_CardPreview_Confirm.
    /// </summary>
    public static event Delegate_ButtonClicked_CardPreview_Confirm EvnBC_CardPreview_Confirm;

    //英雄卡背包
    public delegate void Delegate_ButtonClicked_HeroCardBagOpend();
    /// <summary>
    /// Raised for ButtonClick_HeroCardBag_Opend. Enum members and event names do not always match,
    /// so the switch in OnPress is the only reliable map from type to event.
    /// </summary>
    public static event Delegate_ButtonClicked_HeroCardBagOpend EvnBC_HeroCardBagOpend;

    //强化卡背包
    public delegate void Delegate_ButtonClicked_StrengthBagOpend(int iFlag);
    /// <summary>
    /// Handlers receive the button's paramters field, so two buttons of the same type can send
    /// different ints by differing only in that inspector value.
    /// </summary>
    public static event Delegate_ButtonClicked_StrengthBagOpend EvnBC_StrengthBagOpend;

    //打开角色强化背包
    public delegate void Delagate_ButtonClicked_StrengthEquipBagOpend(int iFlat);
    /// <summary>
    /// The int passed here is also the button's paramters field, whatever the delegate's own
    /// parameter is called.
    /// </summary>
    public static event Delagate_ButtonClicked_StrengthEquipBagOpend EvnBC_StrengthEquipBagOpend;

    //选择死亡卡牌
    public delegate void Delegate_ButtonClicked_SelectDeathCardOpend();
    /// <summary>
    /// Raised for ButtonClick_SelectDeathCardBag_Opend.
    /// </summary>
    public static event Delegate_ButtonClicked_SelectDeathCardOpend EvnBC_SelectDeathCardOpend;

    //赎买背包
    public delegate void Delegate_ButtonClicked_ReliveBagOpend();
    /// <summary>
    /// Raised for ButtonClick_ReliveBag_Opend.
    /// </summary>
    public static event Delegate_ButtonClicked_ReliveBagOpend EvnBC_ReliveBagOpend;

    //阵法背包
    public delegate void Delegate_ButtonClicked_BattleArrayOpend();
    /// <summary>
    /// Raised for ButtonClick_BattleArray_Opend.
    /// </summary>
    public static event Delegate_ButtonClicked_BattleArrayOpend EvnBC_BattleArrayBagOpend;

    //炼妖阵界面
    public delegate void Delegate_ButtonClicked_CombinOpend();
    /// <summary>
    /// Raised for ButtonClick_CombinOpend.
    /// </summary>
    public static event Delegate_ButtonClicked_CombinOpend EvnBC_CombinOpend;

    public delegate void Delegate_ButtonClicked_CombineOpend();

    //选择竞技对手
    public delegate void Delegate_ButtonClicked_BattleSelectPlayerOpend(int iFlag);
    /// <summary>
    /// Handlers receive paramters. For example, a button with paramters set to 2 calls each handler
    /// with 2.
    /// </summary>
    public static event Delegate_ButtonClicked_BattleSelectPlayerOpend EvnBC_BattleSelectPlayerOpend;
    public delegate void Delegate_ButtonClicked_BattleSelectPlayer_Fight(GameObject item);
    /// <summary>
    /// Handlers receive the button's obj field as assigned in the inspector. If obj was left empty,
    /// they receive null.
    /// </summary>
    public static event Delegate_ButtonClicked_BattleSelectPlayer_Fight EvnBC_BattleSelectPlayerFight;
    public delegate void Delegate_ButtonClicked_BattleSelectPlayer_Friend(GameObject item);
    //对阵详情
    public delegate void Delegate_ButtonClicked_BattleQueueCompare();
    /// <summary>
    /// Raised for ButtonClick_BattleQueueCompare.
    /// </summary>
    public static event Delegate_ButtonClicked_BattleQueueCompare EvnBC_BattleQueueCompare;

    public delegate void Delegate_ButtonClicked_BattleQueueCompare_Win();
    /// <summary>
    /// Raised for ButtonClick_BattleQueueCompare_Win, a separate enum value, so the two compare
    /// buttons can be handled apart.
    /// </summary>
    public static event Delegate_ButtonClicked_BattleQueueCompare_Win EvnBC_BattleQueueCompare_Win;

    public delegate void Delegate_ButtonClicked_Battle_CompareForm_Opend(int index);


    public delegate void Delegate_ButtonClicked_BattleAgain_Lose();
    /// <summary>
    /// Raised for ButtonClick_BattleAgain_Lose.
    /// </summary>
    public static event Delegate_ButtonClicked_BattleAgain_Lose EvnBC_BattleAgain_Lose;

    public delegate void Delegate_ButtonClicked_BattleAgain_Win();
    /// <summary>
    /// Raised for ButtonClick_BattleAgain_Win.
    /// </summary>
    public static event Delegate_ButtonClicked_BattleAgain_Win EvnBC_BattleAgain_Win;
    //点击刷新对手的四个按钮
    public delegate void Delegate_ButtonClicked_RefreshBattleQueue1();
    /// <summary>
    /// The four refresh buttons each have their own event instead of one event with an index. A
    /// handler that should react to all four must subscribe to each one, and each maps to its own
    /// ButtonClick_BattleRefreshBattleQueue enum value.
    /// </summary>
    public static event Delegate_ButtonClicked_RefreshBattleQueue1 EvnBC_RefreshBattleQueue1;

    public delegate void Delegate_ButtonClicked_RefreshBattleQueue2();
    public static event Delegate_ButtonClicked_RefreshBattleQueue2 EvnBC_RefreshBattleQueue2;

    public delegate void Delegate_ButtonClicked_RefreshBattleQueue3();
    public static event Delegate_ButtonClicked_RefreshBattleQueue3 EvnBC_RefreshBattleQueue3;

    public delegate void Delegate_ButtonClicked_RefreshBattleQueue4();
    public static event Delegate_ButtonClicked_RefreshBattleQueue4 EvnBC_RefreshBattleQueue4;
    public delegate void Delegate_ButtonClicked_BattleConfirm_Fight(int type);

    //选择超集高级背包
    public delegate void Delegate_ButtonClicked_SelectCardBag_Confirm();
    /// <summary>
    /// Raised for ButtonClick_SelectCardBag_Confirm.
    /// </summary>
    public static event Delegate_ButtonClicked_SelectCardBag_Confirm EvnBC_SelectCardBag_Confirm;

    //强化
    public delegate void Delegate_ButtonClicked_StrengthConfirm();
    /// <summary>
    /// Raised for ButtonClick_Strength_Confirm.
    /// </summary>
    public static event Delegate_ButtonClicked_StrengthConfirm EvnBC_Strength_Confirm;

    //赎买
    public delegate void Delegate_ButtonClicked_ReliveConfirm();
    /// <summary>
    /// Raised for ButtonClick_Relive_Confirm.
    /// </summary>
    public static event Delegate_ButtonClicked_ReliveConfirm EvnBC_Relive_Confirm;

    //合成公式:领取卡牌
    public delegate void Delegate_ButtonClicked_GetCardFormula(int type);
    /// <summary>
    /// Handlers receive the button's paramters value as the int argument.
    /// </summary>
    public static event Delegate_ButtonClicked_GetCardFormula EvnBC_GetCardFormula_Confirm;

    //拼凑卡牌
    public delegate void Delegate_ButtonClicked_CombinePiecesCardConfirm();
    /// <summary>
    /// Raised for ButtonClick_CombinePiecesCard_Confirm.
    /// </summary>
    public static event Delegate_ButtonClicked_CombinePiecesCardConfirm EvnBC_CombinePiecesCard_Confirm;

    //预览Hero
    public delegate void Delegate_ButtonClicked_PreviewCard_Hero_Confirm();
    /// <summary>
    /// Raised for ButtonClick_PreviewCard_Hero_Confirm.
    /// </summary>
    public static event Delegate_ButtonClicked_PreviewCard_Hero_Confirm EvnBC_PreviewCard_Hero_Confirm;

    //选择出战卡牌
    public delegate void Delegate_ButtonClicked_SelectQueueCard_Quit_Confirm();
    /// <summary>
    /// Raised for ButtonClick_Quit_SelectQueueCard_Confirm, whose enum name orders its words
    /// differently from this event's.
    /// </summary>
    public static event Delegate_ButtonClicked_SelectQueueCard_Quit_Confirm EvnBC_SelectQueueCard_Quit_Confirm;

    //登录
    public delegate void Delegate_ButtonClicked_Login_Confirm();
    /// <summary>
    /// Raised for ButtonClick_Login_Confirm.
    /// </summary>
    public static event Delegate_ButtonClicked_Login_Confirm EvnBC_Login_Confirm;

    // 预览卡片 弹框 领取奖励
    public delegate void Delegate_ButtonClicked_Pupup_PreviewCard_Reward_Confirm();
    /// <summary>
    /// Raised for ButtonClick_Popup_PreviewCard_Reward. Note that the event is spelled Pupup while
    /// the enum value is spelled Popup.
    /// </summary>
    public static event Delegate_ButtonClicked_Pupup_PreviewCard_Reward_Confirm EvnBC_Pupup_PreviewCard_Reward;

    // 打开任务界面
    public delegate void Delegate_ButtonClicked_TaskForm_Opend();
    /// <summary>
    /// Raised for ButtonClick_TaskForm_Opend.
    /// </summary>
    public static event Delegate_ButtonClicked_TaskForm_Opend EvnBC_TaskForm_Opend;

    // 关闭宝箱
    public delegate void Delegate_ButtonClicked_QuestChestRewardComfirm();
    /// <summary>
    /// Raised for ButtonClick_ChestReward_Comfirm, which differs from this event's name.
    /// </summary>
    public static event Delegate_ButtonClicked_QuestChestRewardComfirm EvnBC_QuestChestRewardComfirm;

    // 查找对手
    public delegate void Delegate_ButtonClicked_SearchBattleEnemyConfirm();
    /// <summary>
    /// Raised for ButtonClick_BattleSearchEnemy_Confirm.
    /// </summary>
    public static event Delegate_ButtonClicked_SearchBattleEnemyConfirm EvnBC_SearchBattleEnemyConfirm;

    //武器背包
    public delegate void Delegate_ButtonClicked_WeaponBagOpend();
    /// <summary>
    /// Raised for ButtonClick_WeaponBag_Opend.
    /// </summary>
    public static event Delegate_ButtonClicked_WeaponBagOpend EvnBC_WeaponBagOpend;
    //铠甲背包
    public delegate void Delegate_ButtonClicked_AromorBagOpend();
    /// <summary>
    /// Raised for ButtonClick_AromorBag_Opend.
    /// </summary>
    public static event Delegate_ButtonClicked_AromorBagOpend EvnBC_AromorBagOpend;
    //坐骑背包
    public delegate void Delegate_ButtonClicked_MountBagOpend();
    /// <summary>
    /// Raised for ButtonClick_MountBag_Opend.
    /// </summary>
    public static event Delegate_ButtonClicked_MountBagOpend EvnBC_MountBagOpend;
    //法宝背包
    public delegate void Delegate_ButtonClicked_TreasureBagOpend();
    /// <summary>
    /// Raised for ButtonClick_TreasureBag_Opend.
    /// </summary>
    public static event Delegate_ButtonClicked_TreasureBagOpend EvnBC_TreasureBagOpend;

    //装备列表
    public delegate void Delegate_ButtonClicked_BagListOpend();
    /// <summary>
    /// Raised for ButtonClick_BagListOpend.
    /// </summary>
    public static event Delegate_ButtonClicked_BagListOpend EvnBC_BagListOpend;

    //装备列表GetNext
    public delegate void Delegate_ButtonClicked_CommonBagListGetNext();
    /// <summary>
    /// Raised for ButtonClick_CommonBagListGetNext.
    /// </summary>
    public static event Delegate_ButtonClicked_CommonBagListGetNext EvnBC_CommonBagListGetNext;

    //商店
    public delegate void Delegate_ButtonClicked_ShopOpend();
    /// <summary>
    /// Raised for ButtonClick_Shop_Opend.
    /// </summary>
    public static event Delegate_ButtonClicked_ShopOpend EvnBC_ShopOpend;

    //充值
    public delegate void Delegate_ButtonClicked_RechargeOpend();
    /// <summary>
    /// Raised for ButtonClick_Recharge_Opend.
    /// </summary>
    public static event Delegate_ButtonClicked_RechargeOpend EvnBC_RechargeOpend;

    //战斗结束
    public delegate void Delegate_ButtonClicked_TaskFightDone();
    /// <summary>
    /// Raised for ButtonClick_TaskFightDone.
    /// </summary>
    public static event Delegate_ButtonClicked_TaskFightDone EvnBC_TaskFightDone;

    //卡牌进阶
    public delegate void Delegate_ButtonClicked_CombineBattle(int paramters);
    /// <summary>
    /// Spelled EvnBc with a lowercase c, unlike most events here. Handlers receive paramters.
    /// </summary>
    public static event Delegate_ButtonClicked_CombineBattle EvnBc_CombineBattle;

    //礼包
    public delegate void Delegate_ButtonClicked_GoodBagOpen(int paramters);
    /// <summary>
    /// Handlers receive paramters, the same way the card-advance event does.
    /// </summary>
    public static event Delegate_ButtonClicked_GoodBagOpen EvnBc_GoodBagOpen;

    #endregion

    /// <summary>
    /// Read by only one case, ButtonClick_BattleSelectPlayer_Fight. Every other type ignores it.
    /// </summary>
    public GameObject obj;
    /// <summary>
    /// Passed on by exactly six cases: BattleSelectPlayer_Opend, StrengthBag_Opend,
    /// StrengthEquipBag_Opend, GetCardFormula_Confirm, CombineBattle and GoodBagOpen. All other
    /// types ignore it, so setting it on other buttons has no effect.
    /// </summary>
    public int paramters;
    /// <summary>
    /// Each case has the same shape: check the event for null, then invoke it. Handlers run in the
    /// order they subscribed, inside this call. If one of them throws, the remaining handlers are
    /// skipped and the exception leaves OnPress.
    /// </summary>
    private void OnPress(bool bPress)
    {
        // Only the call with bPress false does anything, so the events fire on release and never
        // on press-down.
        if (bPress == false)
        {
            // A new button action needs three things: a delegate and event above, a
            // ButtonEventType value, and a case here. Without the case, the value falls to default
            // and is silently ignored.
            switch ( eventType )
            {
                case ButtonEventType.ButtonClick_PopupLevelUp_Confirm:
                    {
                        // Invoking an event with no subscribers throws NullReferenceException,
                        // because the field is null. This check makes a click with no listeners a
                        // no-op. Every case below repeats it for the same reason.
                        if (EvnBC_PopupLevelUp_Confirm != null)
                            EvnBC_PopupLevelUp_Confirm();
                    }
                    break;
                case ButtonEventType.ButtonClick_PopupLowAp_Confirm:
                    {
                        if (EvnBC_PopupLowAp_Confirm != null)
                            EvnBC_PopupLowAp_Confirm();
                    }
                    break;
                case ButtonEventType.ButtonClick_DoTask_Confirm:
                    {
                        if (EvnBC_DoTask_Confirm != null)
                            EvnBC_DoTask_Confirm();
                    }
                    break;
                case ButtonEventType.ButtonClick_CardPreview_Confirm:
                    {
                        if (EvnBC_CardPreview_Confirm != null)
                            EvnBC_CardPreview_Confirm();
                    }
                    break;
                //英雄卡背包
                case ButtonEventType.ButtonClick_HeroCardBag_Opend:
                    {
                        if (EvnBC_HeroCardBagOpend != null)
                        {
                            EvnBC_HeroCardBagOpend();
                        }
                    }
                    break;
                //阵法背包
                case ButtonEventType.ButtonClick_BattleArray_Opend:
                    {
                        if (EvnBC_BattleArrayBagOpend != null)
                        {
                            EvnBC_BattleArrayBagOpend();
                        }
                    }
                    break;
                case ButtonEventType.ButtonClick_BattleSelectPlayer_Opend:
                    {
                        // The int comes from paramters, not from eventType, so the value sent is
                        // fixed per button.
                        if (EvnBC_BattleSelectPlayerOpend != null)
                            EvnBC_BattleSelectPlayerOpend(paramters);
                    }
                    break;
                case ButtonEventType.ButtonClick_BattleSelectPlayer_Fight:
                    {
                        // obj is passed as-is. If it is unassigned, each handler gets null.
                        if (EvnBC_BattleSelectPlayerFight != null)
                            EvnBC_BattleSelectPlayerFight(obj);
                    }
                    break;
                case ButtonEventType.ButtonClick_BattleQueueCompare:
                    {
                        if(EvnBC_BattleQueueCompare != null)
                            EvnBC_BattleQueueCompare();
                    }
                    break;
                case ButtonEventType.ButtonClick_BattleQueueCompare_Win:
                    {
                        if(EvnBC_BattleQueueCompare_Win != null)
                            EvnBC_BattleQueueCompare_Win();
                    }
                    break;
                case ButtonEventType.ButtonClick_BattleAgain_Lose:
                    {
                        if (EvnBC_BattleAgain_Lose != null) 
                            EvnBC_BattleAgain_Lose();
                    }
                    break;
                case ButtonEventType.ButtonClick_BattleAgain_Win:
                    {
                        if (EvnBC_BattleAgain_Win != null)
                            EvnBC_BattleAgain_Win();
                    }
                    break;
                //刷新
                case ButtonEventType.ButtonClick_BattleRefreshBattleQueue1:
                    {
                        // Each refresh case raises only its own numbered event. A button set to
                        // queue 1 never reaches handlers of queues 2 to 4.
                        if (EvnBC_RefreshBattleQueue1 != null)
                            EvnBC_RefreshBattleQueue1();
                    }
                    break;
                case ButtonEventType.ButtonClick_BattleRefreshBattleQueue2:
                    {
                        if (EvnBC_RefreshBattleQueue2 != null)
                            EvnBC_RefreshBattleQueue2();
                    }
                    break;
                case ButtonEventType.ButtonClick_BattleRefreshBattleQueue3:
                    {
                        if (EvnBC_RefreshBattleQueue3 != null)
                            EvnBC_RefreshBattleQueue3();
                    }
                    break;
                case ButtonEventType.ButtonClick_BattleRefreshBattleQueue4:
                    {
                        if (EvnBC_RefreshBattleQueue4 != null)
                            EvnBC_RefreshBattleQueue4();
                    }
                    break;
                //强化背包
                case ButtonEventType.ButtonClick_StrengthBag_Opend:
                    {
                        if (EvnBC_StrengthBagOpend != null)
                        {
                            // paramters is read at release time, so a script that changes
                            // paramters before the click changes what handlers receive.
                            EvnBC_StrengthBagOpend(paramters);
                        }
                    }
                    break;
                //打开角色强化背包
                case ButtonEventType.ButtonClick_StrengthEquipBag_Opend:
                    {
                        if (EvnBC_StrengthEquipBagOpend != null)
                        {
                            // Uses the same paramters field as the strength bag case, so both bags
                            // get whatever int the button carries.
                            EvnBC_StrengthEquipBagOpend(paramters);
                        }
                    }
                    break;

                //炼妖阵
                case ButtonEventType.ButtonClick_CombinOpend:
                    {
                        if (EvnBC_CombinOpend != null)
                        {
                            EvnBC_CombinOpend();
                        }
                    }
                    break;
                //领取武魂
                case ButtonEventType.ButtonClick_ReliveBag_Opend:
                    {
                        if (EvnBC_ReliveBagOpend != null)
                        {
                            EvnBC_ReliveBagOpend();
                        }
                    }
                    break;

                //阵亡卡牌背包
                case ButtonEventType.ButtonClick_SelectDeathCardBag_Opend:
                    {
                        if (EvnBC_SelectDeathCardOpend != null)
                        {
                            EvnBC_SelectDeathCardOpend();
                        }
                    }
                    break;
                //选择超级卡牌背包
                case ButtonEventType.ButtonClick_SelectCardBag_Confirm:
                    {
                        if (EvnBC_SelectCardBag_Confirm != null)
                        {
                            EvnBC_SelectCardBag_Confirm();
                        }
                    }
                    break;
                //强化
                case ButtonEventType.ButtonClick_Strength_Confirm:
                    {
                        if (EvnBC_Strength_Confirm != null)
                        {
                            EvnBC_Strength_Confirm();
                        }
                    }
                    break;
                //赎买
                case ButtonEventType.ButtonClick_Relive_Confirm:
                    {
                        if (EvnBC_Relive_Confirm != null)
                        {
                            EvnBC_Relive_Confirm();
                        }
                    }
                    break;

                //合成公式:领取卡牌
                case ButtonEventType.ButtonClick_GetCardFormula_Confirm:
                    {
                        if (EvnBC_GetCardFormula_Confirm != null)
                        {
                            // For example, a button with paramters 5 calls each subscribed handler
                            // with 5.
                            EvnBC_GetCardFormula_Confirm( paramters);
                        }
                    }
                    break;
                //拼凑卡牌
                case ButtonEventType.ButtonClick_CombinePiecesCard_Confirm:
                    {
                        if (EvnBC_CombinePiecesCard_Confirm != null)
                        {
                            EvnBC_CombinePiecesCard_Confirm();
                        }
                    }
                    break;

                //预览Hero
                case ButtonEventType.ButtonClick_PreviewCard_Hero_Confirm:
                    {
                        if (EvnBC_PreviewCard_Hero_Confirm != null)
                        {
                            EvnBC_PreviewCard_Hero_Confirm();
                        }
                    }
                    break;
                //退出 取消 选择出战卡牌界面
                case ButtonEventType.ButtonClick_Quit_SelectQueueCard_Confirm:
                    {
                        if (EvnBC_SelectQueueCard_Quit_Confirm != null)
                        {
                            EvnBC_SelectQueueCard_Quit_Confirm();
                        }
                    }
                    break;
                //登录
                case ButtonEventType.ButtonClick_Login_Confirm:
                    {
                        if (EvnBC_Login_Confirm != null)
                        {
                            EvnBC_Login_Confirm();
                        }
                    }
                    break;
                // 预览卡片 弹框 领取奖励
                case ButtonEventType.ButtonClick_Popup_PreviewCard_Reward:
                    {
                        if (EvnBC_Pupup_PreviewCard_Reward != null)
                        {
                            EvnBC_Pupup_PreviewCard_Reward();
                        }
                    }
                    break;
                // 打开任务界面
                case ButtonEventType.ButtonClick_TaskForm_Opend:
                    {
                        if (EvnBC_TaskForm_Opend != null)
                        {
                            EvnBC_TaskForm_Opend();
                        }
                    }
                    break;
                // 关闭宝箱
                case ButtonEventType.ButtonClick_ChestReward_Comfirm:
                    {
                        if ( EvnBC_QuestChestRewardComfirm != null )
                        {
                            EvnBC_QuestChestRewardComfirm();
                        }
                    }
                    break;
                case ButtonEventType.ButtonClick_BattleSearchEnemy_Confirm:
                    {
                        if ( EvnBC_SearchBattleEnemyConfirm != null )
                        {
                            EvnBC_SearchBattleEnemyConfirm();
                        }
                    }
                    break;
                //武器背包
                case ButtonEventType.ButtonClick_WeaponBag_Opend:
                    {
                        if (EvnBC_WeaponBagOpend != null)
                        {
                            EvnBC_WeaponBagOpend();
                        }
                    }break;
                //铠甲背包
                case ButtonEventType.ButtonClick_AromorBag_Opend:
                    {
                        if (EvnBC_AromorBagOpend != null)
                        {
                            EvnBC_AromorBagOpend();
                        }
                    }break;
                //坐骑背包
                case ButtonEventType.ButtonClick_MountBag_Opend:
                    {
                        if (EvnBC_MountBagOpend != null)
                        {
                            EvnBC_MountBagOpend();
                        }
                    } break;
                //法宝背包
                case ButtonEventType.ButtonClick_TreasureBag_Opend:
                    {
                        if (EvnBC_TreasureBagOpend != null)
                        {
                            EvnBC_TreasureBagOpend();
                        }
                    } break;

                //装备列表
                case ButtonEventType.ButtonClick_BagListOpend:
                    {
                        if(EvnBC_BagListOpend != null)
                        {
                            EvnBC_BagListOpend();
                        }
                    }break;

                //装备列表GetNext
                case ButtonEventType.ButtonClick_CommonBagListGetNext:
                    {
                        if (EvnBC_CommonBagListGetNext != null)
                        {
                            EvnBC_CommonBagListGetNext();
                        }
                    }
                    break;

                //商店
                case ButtonEventType.ButtonClick_Shop_Opend:
                    {
                        if (EvnBC_ShopOpend != null)
                        {
                            EvnBC_ShopOpend();
                        }
                    }
                    break;

                //充值
                case ButtonEventType.ButtonClick_Recharge_Opend:
                    {
                        if (EvnBC_RechargeOpend != null)
                        {
                            EvnBC_RechargeOpend();
                        }
                    }
                    break;

                //战斗结束
                case ButtonEventType.ButtonClick_TaskFightDone:
                    {
                        if (EvnBC_TaskFightDone != null)
                        {
                            EvnBC_TaskFightDone();
                        }
                    }break;

                //卡牌进阶
                case ButtonEventType.ButtonClick_CombineBattle:
                    {
                        if (EvnBc_CombineBattle != null)
                        {
                            // Passes paramters, so several advance buttons sharing this one type
                            // can be told apart only by that value.
                            EvnBc_CombineBattle(paramters);
                        }
                    } break;

                //礼包
                case ButtonEventType.ButtonClick_GoodBagOpen:
                    {
                        if ( EvnBc_GoodBagOpen != null)
                        {
                            // Same pattern as the card-advance case: the button's paramters value
                            // goes to every handler.
                            EvnBc_GoodBagOpen(paramters);
                        }
                    }break;
                // Reached by ButtonClick_Unknown and by any enum value without a case. No event
                // fires and no error is reported.
                default:
                    break;
            }
        }
    }
}
