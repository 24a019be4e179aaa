/*
 * Holds the fight screen's widgets (both sides' cards and card info, effect anchors, buffs,
 * results, position boards and settle panels) and hands them to battle code through getters. In
 * Awake it finds the effect speed slider, announces itself through MsgEventCenter and registers
 * with FightManager, which is how the battle code gets hold of it. OnEnable hides the main UI, the
 * side card panels and every settle child. ResetControls, ShowMiniBorad and setAllCardColorA act
 * on both position board lists, but the last two skip the blue boards in boss battles. Update
 * turns the slider into a speed step for FightEffectManager, and ChildButtonClicked maps debug
 * button ids to the test events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Script.Common;
using Assets.Script.Controls.Controls;
using Assets.Script.Controls.NewUICode.Fight;
using CardGame;

public class UIPopupFightForm : UIPopupBase
{

    /// <summary>
    /// Set in Awake to the child slider named "Slider"; if there is none it stays null and Update
    /// does nothing.
    /// </summary>
    private UISlider mSliderEffectSpeed;
    /// <summary>
    /// Last speed step sent to FightEffectManager. It starts at 0, which the formula in Update
    /// can't produce, so the first Update with a slider always sends a value.
    /// </summary>
    private int mLastSliderValue = 0;

    /// <summary>
    /// Returned by GetBlueCardDestPos; nothing in this class assigns either destination, so both
    /// stay at the origin unless code outside changes them.
    /// </summary>
    private Vector3 BlueCardDestPos = new Vector3(0, 0, 0);
    
    private Vector3 RedCardDestPos = new Vector3(0, 0, 0);

    public bool TestMode;
    public bool TestSkillAttack;				// 技能攻击测试
    //显示伤敌动画
    public GameObject mEffectNode;
    public OFightCard mFightCard_Red;
    public OFightCard mFightCard_Blue;

    public GameObject mEffectNode_Red;
    public GameObject mEffectNode_Blue;
    public GameObject mEffectNode_Up;
    public GameObject mEffectNode_Down;

    public GameObject mGroupNode;
    public OCardInfo mRedCardInfo;	//红方卡牌信息
    public OCardInfo mBlueCardInfo; //蓝方卡牌信息

    public GameObject FightGroupRedParent;
    public GameObject FightGroupBlueParent;

    //战斗总控制UI
    public GameObject mFightTopUI;

    public GameObject mRedCardParent;
    public GameObject mBlueCardParent;

    // 战斗结束界面
    public UIFightFinish mFightFinishPanel;

    public UIFightSpeed mFightSpeed;
    public UILabel mRound;
    public UIAngerSkill mAngerSkill;
    public GameObject mVsEffect;
    public UIBuff mBlueBuff;
    public UIBuff mRedBuff;

    public UIFightTop mFightTop;	
    public GameObject mSettleParent;
    public GameObject mBossBack;

    // 左右卡片多人界面
    public UIFightResult mRedResult;
    public UIFightResult mBlueResult;

    /// <summary>
    /// Read by index in GetRedMiniBoard and GetBlueMiniBoard; entries may be null, and every loop
    /// in this class skips null entries.
    /// </summary>
    public List<OFightPositionBoard> mRedFightPosList = new List<OFightPositionBoard>(); // 红色战斗站位
    public List<OFightPositionBoard> mBlueFightPosList = new List<OFightPositionBoard>();// 蓝色战斗站位

    /// <summary>
    /// Raised only from ChildButtonClicked, which checks each event for null first, so a test
    /// button with no subscriber does nothing.
    /// </summary>
    public event Delegate_TestButton_Join_Clicked EvnTestJoinClicked;
    public event Delegate_TestButton_Halo_Clicked EvnTestHaloClicked;
    public event Delegate_TestButton_HaloBuff_Clicked EvnTestHaloBuffClicked;
    public event Delegate_TestButton_HaloDebuff_Clicked EvnTestHaloDebuffClicked;
    public event Delegate_TestButton_NormalAttack_Clicked EvnTestNormalAttackClicked;
    public event Delegate_TestButton_NormalDodge_Clicked EvnTestNormalDodgeClicked;
    public event Delegate_TestButton_SkillAttack_Clicked EvnTestSkillAttackClicked;
    public event Delegate_TestButton_SkillDodge_Clicked EvnTestSkillDodgeClicked;
    public event Delegate_TestButton_Death_Clicked EvnTestDeathClicked;
    public event Delegate_TestButton_Reset_Clicked EvnTestResetClicked;
    public event Delegate_TestButton_Buff_Clicked EvnTestBuffClicked;
    public event Delegate_TestButton_ForTest EvnTestForTest;
    public event Delegate_TestButton_SkillAttackTest_Clicked EvnTestSkillAttackTestClicked;
    public event Delegate_TestButton_HaloNew_Clicked EvnTestHaloNewTestClicked;
    public event Delegate_TestButton_LeadSkill_Clicked EvnTestLeadSkillTestClicked;
    public event Delegate_TestButton_JunShi_Clicked EvnTestJunShiTestClicked;
    public event Delegate_TestButton_SkillEffect EvnTestSkillEffectClicked;
    public event Delegate_TestButton_AngerSkill EvnTestAngerSkillClicked;

    public delegate void Delegate_TestButton_Join_Clicked();
    public delegate void Delegate_TestButton_Halo_Clicked();
    public delegate void Delegate_TestButton_HaloBuff_Clicked();
    public delegate void Delegate_TestButton_HaloDebuff_Clicked();
    public delegate void Delegate_TestButton_NormalAttack_Clicked();
    public delegate void Delegate_TestButton_NormalDodge_Clicked();
    public delegate void Delegate_TestButton_SkillAttack_Clicked();
    public delegate void Delegate_TestButton_SkillDodge_Clicked();
    public delegate void Delegate_TestButton_Death_Clicked();
    public delegate void Delegate_TestButton_Reset_Clicked();
    public delegate void Delegate_TestButton_Buff_Clicked();
    public delegate void Delegate_TestButton_ForTest();
    public delegate void Delegate_TestButton_SkillAttackTest_Clicked();
    public delegate void Delegate_TestButton_SkillEffectDebug_Clicked();			// 技能debug
    public delegate void Delegate_TestButton_HaloNew_Clicked();
    public delegate void Delegate_TestButton_LeadSkill_Clicked();
    public delegate void Delegate_TestButton_JunShi_Clicked();

    public delegate void Delegate_TestButton_SkillEffect();						// 技能debug
    public delegate void Delegate_TestButton_AngerSkill();						// 怒气技debug

    // 战斗那里获取红方战斗结果
    public UIFightResult GetRedResult()
    {
        return mRedResult;
    }

    // 战斗那里获取蓝方战斗结果
    public UIFightResult GetBlueResult()
    {
        return mBlueResult;
    }

    public OFightCard GetRedCard()
    {
       return mFightCard_Red;
  
    }
    public OFightCard GetBlueCard()
    {
        return mFightCard_Blue;
    
    }
   
	public Vector3 GetRedCardDestPos()
	{
		return RedCardDestPos;
	}
	public Vector3 GetBlueCardDestPos()
	{
		return BlueCardDestPos;
	}

    public OCardInfo GetRedCardInfo()
    {
        return mRedCardInfo;
    }

    public OCardInfo GetBlueCardInfo()
    {
        return mBlueCardInfo;
    }

    /// <summary>
    /// Returns the origin for any index; the index is not read.
    /// </summary>
    public Vector3 GetRedMiniBoardPos(int index)
    {
        return Vector3.zero;
    }

    public GameObject GetEffectNode()
    {
        return mEffectNode;
    }
    public GameObject GetEffectNodeBlue()
    {
        return mEffectNode_Blue;
    }
    public GameObject GetEffectNodeRed()
    {
        return mEffectNode_Red;
    }
    public GameObject GetEffectNodeUp()
    {
        return mEffectNode_Up;
    }
    public GameObject GetEffectNodeDown()
    {
        return mEffectNode_Down;
    }

    //全局挂的文字层
    public GameObject GetGroupNode()
    {
        return mGroupNode;
    }

    public GameObject GetBlueCardParent()
    {
        return mBlueCardParent;
    }

    public GameObject GetRedCardParent()
    {
        return mRedCardParent;
    }

    public GameObject GetFightTopUI()
    {
        return mFightTopUI;
    }

    /// <summary>
    /// Clears and hides the boards first, then resets buffs and results, then hides both fight
    /// cards' parent objects. Every referenced widget must be assigned; a null one throws and the
    /// steps after it don't run.
    /// </summary>
    public void ResetControls()
    {
        ResetMiniBoard();
        mRedBuff.resetBuff();
        mBlueBuff.resetBuff();

        mRedResult.ClearAllResult();
        mBlueResult.ClearAllResult();

        // Hides the card's parent object rather than the card itself, so the card's own state is
        // kept until it is filled again.
        this.GetBlueCard().parent.SetActive(false);
        this.GetRedCard().parent.SetActive(false);
    }

    public UIBuff GetRedBuff()
    {
        return mRedBuff;
    }
    public UIBuff GetBlueBuff()
    {
        return mBlueBuff;
    }

    public UIFightFinish GetFightFinishPanel()
    {
        return mFightFinishPanel;
    }

    /// <summary>
    /// Blue and red boards get the same treatment: the card is cleared, the board is deactivated
    /// and any JunShi or BingFa icon is set back to its default. The icons are optional per board.
    /// </summary>
    public void ResetMiniBoard()
    {

        foreach (OFightPositionBoard item in mBlueFightPosList)
        {
            if (item == null)
            {
                continue;
            }
            item.ClearCard();
            item.gameObject.SetActive(false);
                    
            UIJunShiIcon mUIJunShi = item.getJunShiIcon();
            if (mUIJunShi != null)
            {
                mUIJunShi.SetDefault();
            }

            UIJunShiIcon BingFaIcon = item.getBingFaIcon();
            if (BingFaIcon != null) BingFaIcon.SetDefault();
        }


        foreach (OFightPositionBoard item in mRedFightPosList)
        {
            if (item == null)
            {
                continue;
            }
            item.ClearCard();
            item.gameObject.SetActive(false);

            UIJunShiIcon mUIJunShi = item.getJunShiIcon();
            if (mUIJunShi != null)
            {
                mUIJunShi.SetDefault();
            }

            UIJunShiIcon BingFaIcon = item.getBingFaIcon();
            if (BingFaIcon != null) BingFaIcon.SetDefault();
        }
    }

    /// <summary>
    /// Only reactivates the boards; their contents are not touched. Red boards are always shown,
    /// blue boards only when the battle reason is not Battle_ForBoss.
    /// </summary>
    public void ShowMiniBorad()
    {
        if (BattleManager.GetInst().GetBattleReason() != BattleReason.Battle_ForBoss)
        {
            foreach (OFightPositionBoard item in mBlueFightPosList)
            {
                if (item == null)
                {
                    continue;
                }
                item.gameObject.SetActive(true);
            }
        }


        foreach (OFightPositionBoard item in mRedFightPosList)
        {
            if (item == null)
            {
                continue;
            }
            item.gameObject.SetActive(true);
        }
    }

    public Vector3 GetBlueMiniBoardPos(int index)
    {
        return Vector3.zero;
    }

    /// <summary>
    /// Bounds-checked lookup: with 5 boards, an index from 0 to 4 returns that entry (which may
    /// itself be null), while -1 or 5 returns null instead of throwing.
    /// </summary>
    public OFightPositionBoard GetRedMiniBoard(int index)
    {
        if (index >= 0 && index < mRedFightPosList.Count)
        {
            return mRedFightPosList[index];
        }

        return null;
    }
    public OFightPositionBoard GetBlueMiniBoard(int index)
    {
        if (index >= 0 && index < mBlueFightPosList.Count)
        {
            return mBlueFightPosList[index];
        }

        return null;
    }


    // 设置所有的颜色深浅
    public void setAllCardColorA(float fCororA)
    {
        if (BattleManager.GetInst().GetBattleReason() != BattleReason.Battle_ForBoss)
        {
            foreach (OFightPositionBoard item in mBlueFightPosList)
            {
                if (item != null)
                {
                    item.setAllColorA(fCororA);
                }                
            }
        }
    
        foreach (OFightPositionBoard item in mRedFightPosList)
        {
            if (item != null)
            {
                item.setAllColorA(fCororA);
            }                
        }
    }

    public UIAngerSkill GetAngerSkill()
    {
        return mAngerSkill;
    }

    public UIFightSpeed GetFightSpeed()
    {
        return mFightSpeed;
    }
    public UIFightTop GetFightTop()
    {
        return mFightTop;
    }

    /// <summary>
    /// Searches all child sliders by exact name; if several are named "Slider", the last one found
    /// is used.
    /// </summary>
    void Awake()
    {
        UISlider[] listUISlider = GetComponentsInChildren<UISlider>();
        foreach (UISlider go in listUISlider)
        {
            if (go.name.CompareTo("Slider") == 0)
            {
                mSliderEffectSpeed = go;
            }
        }

        // Broadcasts the form to listeners first, then hands it to FightManager directly, so both
        // routes have the form before any fight code asks for its widgets.
        MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_SetFightForm, new MsgEventParam(this));
        FightManager.GetInst().SetFightForm(this);
    }

    /// <summary>
    /// Runs on every enable, so each time the form is shown the main info UI and button bar are
    /// hidden, the side card panels start hidden and no settle panel is left over.
    /// </summary>
    void OnEnable()
    {
        UIManager.GetIns().ShowMainInfoUI(false, true);
        UIManager.GetIns().ShowMainBtnBar(false);

        ShowCardParent(false);
        HideAllSettle();


    }

    /// <summary>
    /// Returns silently when no settle parent is assigned; otherwise it deactivates each non-null
    /// object that UIHelper.GetAllChildren returns.
    /// </summary>
    public void HideAllSettle()
    {
        GameObject goParent = GetSettleParent();
        if (goParent == null)
        {
            return;
        }

        List<GameObject> listChild = UIHelper.GetAllChildren(goParent);
        foreach (GameObject go in listChild)
        {
            if (go != null)
            {
                go.SetActive(false);
            }
        }
    }

    // 是否显示左右两端卡片的界面
    public void ShowCardParent(bool bShow)
    {
        // No null check here: both parents must be assigned before the form is enabled, because
        // OnEnable calls this.
        mBlueCardParent.gameObject.SetActive(bShow);
        mRedCardParent.gameObject.SetActive(bShow);
    }

    // Update is called once per frame
    void Update()
    {
        // The slider value is scaled to a step from 1 to 11 and cut down to a whole number: 0
        // gives 1, 0.37 gives 4.7 which becomes 4, and 1 gives 11. FightEffectManager is called
        // only when the step changes, not every frame.
        if (mSliderEffectSpeed != null && (int)(mSliderEffectSpeed.sliderValue * 10 + 1) != mLastSliderValue)
        {
            mLastSliderValue = (int)(mSliderEffectSpeed.sliderValue * 10 + 1);

            FightEffectManager.GetInst().SetCurrentSpeedScale(mLastSliderValue);
        }
    }

    // 更新红方真实血量
    public void UpdateRedCurHp(int value)
    {       
        mRedCardInfo.SetCurHp(value, "UpdateRedCurHp");
    }

    public void UpdateBlueCurHp(int value)
    {    
        mBlueCardInfo.SetCurHp(value, "UpdateBlueCurHp");
    }

    public void setRound(int nRound)
    {
      
        // A negative round leaves the label showing its previous text; zero and above are written
        // as plain numbers.
        if (nRound < 0)
        {
            return;
        }

        mRound.text = nRound.ToString();
    }

    public GameObject GetSettleParent()
    {
        return mSettleParent;
    }
    public GameObject GetBossBack()
    {
        return mBossBack;
    }



    /// <summary>
    /// Each recognised button id raises its one matching test event; any other id falls through the
    /// switch and does nothing.
    /// </summary>
    void ChildButtonClicked(int index)
    {
        switch (index)
        {
            // This id raises the skill attack test event, which is separate from BUTTON900007's
            // skill attack event.
            case UIButtonInfo.BUTTON910000:
                if (EvnTestSkillAttackTestClicked != null)
                {
                    EvnTestSkillAttackTestClicked();
                }
                break;
            case UIButtonInfo.BUTTON900001:
                if (EvnTestJoinClicked != null)
                {
                    EvnTestJoinClicked();
                }
                break;
            case UIButtonInfo.BUTTON900002:
                if (EvnTestHaloClicked != null)
                {
                    EvnTestHaloClicked();
                }
                break;
            case UIButtonInfo.BUTTON900003:
                if (EvnTestHaloBuffClicked != null)
                {
                    EvnTestHaloBuffClicked();
                }
                break;
            case UIButtonInfo.BUTTON900004:
                if (EvnTestHaloDebuffClicked != null)
                {
                    EvnTestHaloDebuffClicked();
                }
                break;
            case UIButtonInfo.BUTTON900005:
                if (EvnTestNormalAttackClicked != null)
                {
                    EvnTestNormalAttackClicked();
                }
                break;
            case UIButtonInfo.BUTTON900006:
                if (EvnTestNormalDodgeClicked != null)
                {
                    EvnTestNormalDodgeClicked();
                }
                break;
            case UIButtonInfo.BUTTON900007:
                if (EvnTestSkillAttackClicked != null)
                {
                    EvnTestSkillAttackClicked();
                }
                break;
            case UIButtonInfo.BUTTON900008:
                if (EvnTestSkillDodgeClicked != null)
                {
                    EvnTestSkillDodgeClicked();
                }
                break;
            case UIButtonInfo.BUTTON900009:
                if (EvnTestDeathClicked != null)
                {
                    EvnTestDeathClicked();
                }
                break;
            case UIButtonInfo.BUTTON900010:
                if (EvnTestForTest != null)
                {
                    EvnTestForTest();
                }
                break;

            case UIButtonInfo.BUTTON900012:
                if (EvnTestResetClicked != null)
                {
                    EvnTestResetClicked();
                }
                break;
            case UIButtonInfo.BUTTON900013:
                if (EvnTestBuffClicked != null)
                {
                    EvnTestBuffClicked();
                }
                break;
            case UIButtonInfo.BUTTON910030:
                {
                    if (EvnTestHaloNewTestClicked != null)
                    {
                        EvnTestHaloNewTestClicked();
                    }
                }
                break;
            case UIButtonInfo.BUTTON910040:
                {
                    if (EvnTestLeadSkillTestClicked != null)
                    {
                        EvnTestLeadSkillTestClicked();
                    }
                }
                break;
            case UIButtonInfo.BUTTON910050:
                {
                    if (EvnTestJunShiTestClicked != null)
                    {
                        EvnTestJunShiTestClicked();
                    }
                }
                break;
            case UIButtonInfo.BUTTON900060:
                {
                    if (EvnTestSkillEffectClicked != null)
                    {
                        EvnTestSkillEffectClicked();
                    }
                }
                break;
            case UIButtonInfo.BUTTON900070:
                {
                    if (EvnTestAngerSkillClicked != null)
                    {
                        EvnTestAngerSkillClicked();
                    }
                }
                break;
        }
    }
}
