/*
 * Child panel for login rewards that passes the consecutive-day count and the collected flag from
 * RewardByDayManager to the 7-day reward view each time the panel is enabled.
 */
using UnityEngine;

/// <summary>
/// 通过登录获得的奖励
/// </summary>
public class UIRewradByLogin : UIChildPopup
{
    public GameObject reward7Panel; // 7日领奖
    private UIRewardByDay dayScript;

    void Awake()
    {
        // Resolved in Awake so the script exists before OnEnable and Start use it.
        dayScript = reward7Panel.GetComponent<UIRewardByDay>();
    }
    /// <summary>
    /// 开始
    /// </summary>
    void Start()
    {
        // Runs once, after the first OnEnable has already set the day state.
        dayScript.SetBtnOpen();
    }
    void OnDestroy()
    {

    }
    void OnEnable()
    {
        base.OnEnable();
        // Refreshes on every enable so the view shows the current day and collected state.
        dayScript.SetUITyId(RewardByDayManager.GetInst().RewardInfo7.ContinueDay, RewardByDayManager.GetInst().IsGeted7);
    }
    void SetDay7UI(MsgEventParam param)
    {
        dayScript.SetUITyId(RewardByDayManager.GetInst().RewardInfo7.ContinueDay, RewardByDayManager.GetInst().IsGeted7);
    }
}
