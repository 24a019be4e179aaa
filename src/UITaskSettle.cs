using System.Collections.Generic;
using UnityEngine;
using CardGame.Enums;
using SanGuo.Common;

/// <summary>
/// Result panel of a task fight (story, elite and side-story levels), on the fight screen after the
/// playback and on the level screen after a sweep: win or loss, the stars won (the result's
/// fightSource, as UIPVPSettle reads it), the exp and silver, and what dropped.
/// </summary>
public class UITaskSettle : MonoBehaviour
{
    public GameObject mWin;
    public GameObject mLose;
    public List<GameObject> mStarList = new List<GameObject>();
    public UILabel mLblExp;
    public UILabel mLblSilver;
    public GameObject mRewardRoot;
    public GameObject mBtnClose;

    void Start()
    {
        UIEventListener.Get(mBtnClose).onClick = OnClickClose;
    }

    public void UpdateUI(TaskBattleRequest msg)
    {
        bool bWin = msg.result.result == FightResult.eRedWin;
        mWin.SetActive(bWin);
        mLose.SetActive(!bWin);
        for (int i = 0; i < mStarList.Count; i++)
        {
            mStarList[i].SetActive(i < msg.result.fightSource);
        }

        FightRewardResult reward = msg.rewardResult;
        mLblExp.text = reward.rwExp.ToString();
        mLblSilver.text = reward.rwSilver.ToString();
        List<DialogAwardInfo> awardList = new List<DialogAwardInfo>();
        foreach (int[] ids in new int[][] { reward.rwRole, reward.rwEquip })
        {
            if (ids == null) continue;
            foreach (int id in ids)
            {
                awardList.Add(new DialogAwardInfo(UIHelper.GetAwardTypeByID(id), id, 1, false));
            }
        }
        if (reward.rwLikeProp != null)
        {
            foreach (Assets.Script.Common.IDNum prop in reward.rwLikeProp)
            {
                awardList.Add(new DialogAwardInfo(UIHelper.GetAwardTypeByID(prop.ID), prop.ID, prop.Num, false));
            }
        }
        awardList.AddRange(UIHelper.GetRewardInfo(reward.strFirstKillWithThreeStar));
        mRewardRoot.SetActive(awardList.Count > 0);
        if (awardList.Count > 0)
        {
            UIHelper.SetDialogAward(mRewardRoot, awardList, 110);
        }
    }

    /// <summary>
    /// Closes the panel; on the fight screen, the player goes back to the screen the fight was
    /// started from. The player's profile, held back while the fight hid the info bar
    /// (TaskManager.canRefreshPlayer), is asked for again.
    /// </summary>
    private void OnClickClose(GameObject go)
    {
        gameObject.SetActive(false);
        if (!TaskManager.GetInst().canRefreshPlayer)
        {
            TaskManager.GetInst().canRefreshPlayer = true;
            CharacterManager.GetInst().RequestCharacterInfo(SanGuoLogin.UserName);
        }
        if (UIManager.GetIns().CurShowUI == GameUIType.FightScene)
        {
            UIManager.GetIns().BackToPreUI();
        }
    }
}
