/*
 * Manages the intro story panel and the start of the new-player guide as a single shared instance.
 * Awake stores the instance and subscribes to battle settlement. LoadNewUserUI either builds the
 * story panel or goes straight to the main-screen path, which shows notices and the seven-day
 * reward. When an intro battle settles, FinishAttack shows the story panel's text, starts guide
 * step 101 and sets the panel's finish callback to open the home page. m_UIStory is assigned only
 * in LoadNewUserUI's panel branch, so InitStoryInfo and FinishAttack do nothing until that branch
 * has run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 新手引导与Demo管理器
/// 
/// </summary>
public class CUINewUserGuideManage : MonoBehaviour{
    
    /// <summary>
    /// 开始战斗
    /// </summary>
    /// <param name="iIndex"></param>
    public delegate void EventHandlStartFight(int iIndex);

    // 创建实例保存自身
    private static CUINewUserGuideManage sInstance = null;

    

    /// <summary>
    /// 是否需要开始新手引导
    /// </summary>
    public bool m_bIsStartLead = false;

    public EventHandlStartFight EventStartFight;//开始战斗

    private void Awake()
    {
        // Each Awake overwrites the static reference, so GetInstance returns the most recently
        // awakened component, or null before any Awake has run.
        sInstance = this;
        // This registration is paired with the removal in OnDestroy, so the event center stops
        // calling OnBattleSettle once this object is destroyed.
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_BattleSettle, OnBattleSettle);
    }

    private void OnDestroy()
    {
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_BattleSettle, OnBattleSettle);
    }

    /// <summary>
    /// 片头战斗结束: 显示最后一段对话, 引导从主界面继续
    /// </summary>
    private void OnBattleSettle(MsgEventParam param)
    {
        // Only the two intro battle reasons lead on to the story text; every other battle
        // settlement is ignored here.
        if (IsStoryFight())
        {
            FinishAttack();
        }
    }

    private bool IsStoryFight()
    {
        return BattleManager.GetInst().GetBattleReason() == Assets.Script.Common.BattleReason.Battle_ForNewIntro1 ||
            BattleManager.GetInst().GetBattleReason() == Assets.Script.Common.BattleReason.Battle_ForNewIntro2;
    }

    public static CUINewUserGuideManage GetInstance()
    {
        return sInstance;
    }
	public GameObject m_objectTest;

    /// <summary>
    /// 加载新手引导界面
    /// </summary>
    /// <param name="iStep"></param>
    /// <returns></returns>
    public bool LoadNewUserUI(int iStep)
    {
        CommonToolScript.WriteLocalFile("LoadNewUserUI::" + iStep,string.Empty);
       
        // Both conditions must hold. For example, step 0 with the install flag set loads the panel
        // and returns true, while step 1 falls through to the main-screen path and returns false.
        if (NewhandLeadManager.GetInstance().isInstallLead && iStep == 0)
        {
            //实例化相应的界面
            GameObject bgObj = GameObject.Find("UIPanel");
            // The panel is parented under the object found by the name "UIPanel" and pushed to z
            // -900.
            m_objectTest = NGUITools.AddChild(bgObj, Resources.Load("NewUIPrefab/CgPanel") as GameObject);
            m_objectTest.transform.localPosition = new Vector3(0, 0, -900);
            m_UIStory = m_objectTest.GetComponent<CUIStoryPanel>();
            // This is the only place the flag becomes true, so GetCurrentIsLead reports true only
            // after this branch has run.
            m_bIsStartLead = true;
            m_UIStory.InitAllInfo(m_bIsStartLead);

            CommonToolScript.WriteLocalFile("LoadNewUserUI::" + MsgEvent.UIMsg_NewHandOk, string.Empty);
            MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_NewHandOk,null);

			if(UICamera.currentCamera != null)
			{
				// The mask is captured only when a UI camera is current; SetCameraClip does not
				// read it back.
				m_DefaultClip = UICamera.currentCamera.cullingMask;
			}
            // Notices are switched off while the story panel runs; the other path shows them
            // instead.
            NoticeManager.GetInstance().SetState(false);

            return true;
        }
        CommonToolScript.WriteLocalFile("LoadNewUserUI::else" + MsgEvent.UIMsg_NewHandOk, string.Empty);
        MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_NewHandOk, null);

        this.For7Day();

        NoticeManager.GetInstance().ShowNotice();

		if(UICamera.currentCamera != null)
		{
			m_DefaultClip = UICamera.currentCamera.cullingMask;
		}


        return false;
    }

    /// <summary>
    /// 关闭新手引导
    /// </summary>
    public void CloseLead()
    {
        if (m_objectTest != null)
        {
            GameObject.Destroy(m_objectTest);
        }
    }

	private int m_DefaultClip ;

    /// <summary>
    /// 设置相机的剪辑状态
    /// </summary>
    /// <param name="bState"></param>
	public void SetCameraClip(bool bState)
	{
        if (bState)
        {
            // True limits rendering to the single bit of the Default layer; for example, layer
            // index 0 gives mask 1. False sets all bits (-1), so every layer renders.
            UICamera.currentCamera.cullingMask = 1 << LayerMask.NameToLayer("Default");
        }
        else
        {
            UICamera.currentCamera.cullingMask = -1;
        }
	}

    /// <summary>
    /// 进主界面后调用七天领奖显示
    /// </summary>
    private void For7Day()
    {
        if (RewardByDayManager.GetInst().IsHaveDayInfo)
        {
            RewardByDayManager.GetInst().ShowReward7Day();
        }else
        {
            // This polls every 0.1 s with no limit: each wait calls For7Day again, which starts
            // another wait until the day data arrives.
            StartCoroutine(WaitFor7Day());
        }
    }

    /// <summary>
    /// 为7日数据等待
    /// 比较遗憾的是这种情况没办法准确知道已经进入到主界面了，因为副本强引导也会弹出这个界面
    /// 所以只能使用等不到数据时的再设置页面信息
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitFor7Day()
    {
        yield return new WaitForSeconds(0.1f);
        For7Day();
    }

    private CUIStoryPanel m_UIStory;

    /// <summary>
    /// Returns true only during an intro battle with a story panel present; otherwise the story id
    /// and callback are dropped.
    /// </summary>
    public bool InitStoryInfo(int idStory, UINewhandLeadStory.EventHandleFinishStory finish)
    {
        if (IsStoryFight())
        {
            if (m_UIStory != null)
            {
                m_UIStory.InitStoryInfo(idStory,finish);
                return true;
            }   
        }
        return false;
    }

    public void FinishAttack()
    {
        if (m_UIStory != null)
        {
            // The text is prepared and the guide table started before the finish callback is
            // replaced, so closing the panel leads to the home page.
            m_UIStory.InitTextContent();
            StartNewLead();
            m_UIStory.DelegateFinish = AttackFinish;
        }
    }
    /// <summary>
    /// 开始新手引导
    /// </summary>
    void StartNewLead()
    {
        // 101 is the guide step the table is entered at.
        int iIndex = 101;

        NewhandLeadManager.GetInstance().isDebugInfo = true;
        NewhandLeadManager.GetInstance().isDebugServer = false;
        // The table must be loaded before SetNextStep looks up the step in it.
        NewhandLeadManager.GetInstance().LoadNewHandTabel("Data/NewHandLead");
        NewhandLeadManager.GetInstance().SetNextStep(iIndex, true, false);
    }

    void AttackFinish()
    {
        UIManager.GetIns().ShowUI(SanGuo.Common.GameUIType.HomePage, null);
    }
    /// <summary>
    /// 获取当前是否引导
    /// </summary>
    public bool GetCurrentIsLead()
    {
        return m_bIsStartLead;
    }

}
