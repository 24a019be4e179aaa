/*
 * Plays the start of a skill attack for a unit, chosen by job number, without moving the unit or
 * playing a sound. PrePlayHandle stores the unit's position and scale. PlayEffect starts effects
 * at once or after a delay, reusing the effect paths from PlayNormalAttackBegin and flipping the
 * texture animations when bRedToBlue is false.
 */
using UnityEngine;

public class PlaySkillAttackBegin : PlayBase
{
    private static float fAttackScaleTimes = 1.3f;

    private GameObject mPlayer;
    private Vector3 mPlayOriPos;
    private Vector3 mPlayOriScale;
    private Vector3 mAttackMoveOffset;
    private int nJob;
    private bool bRedToBlue;

    protected override void PrePlayHandle()
    {
        mPlayer = GetParam<GameObject>(0);
        mAttackMoveOffset = GetParam<Vector3>(1);
        nJob = GetParam<int>(2);
        bRedToBlue = GetParam<bool>(3);

        // Stored before any effect runs, so the return moves below can restore them.
        mPlayOriPos = mPlayer.transform.localPosition;
        mPlayOriScale = mPlayer.transform.localScale;
    }

    protected override void PlayEffect()
    {
        switch (nJob)
        {
            case 1:       //骑兵
                // Job 1 shows its texture animation after 0.2 seconds and job 5 after 0.3 seconds.
                // Job 2 plays nothing.
                HandleMgr.getInstance().WaitTimes(0.2f, RiderAfterMove);
                break;
            case 2:       //步兵
                break;
            case 4:       //谋士
                // Job 4 plays the particle effect on the effect position and the texture animation
                // on its "frameAni" child at the same time.
                GameObject objEffect2 = UIHelper.GetChildByName(GetAttackEffectPos(), "frameAni", false);

                HandleMgr.getInstance().OnlyEffect(GetAttackEffectPos(), PlayNormalAttackBegin.mAttackEffect_MouShi1, 0.8f, true, ResUse.EmFight_NormalAttack);
                HandleMgr.getInstance().TextureAni(objEffect2, PlayNormalAttackBegin.mAttackEffect_MouShi2, 1.0f, !bRedToBlue, true, ResUse.EmFight_NormalAttack, 0.2f);
                break;
            case 5:       //弓兵
                HandleMgr.getInstance().WaitTimes(0.3f, ShootterEffect);
                break;
            default:
                break;
        }
    }

    private void ShootterEffect()
    {
        GameObject objEffect = UIHelper.GetChildByName(GetAttackEffectPos(), "frameAni", false);
        HandleMgr.getInstance().TextureAni(objEffect, PlayNormalAttackBegin.mAttackEffect_Begin_GongBing, 0.6f, !bRedToBlue, true, ResUse.EmFight_NormalAttack);    //说明弓兵本身跑到对面去了 动画反转
    }

    private void ShootterAttackPlayerBack()
    {
        // Moves the unit from its current position back to its stored position over 0.1 seconds.
        HandleMgr.getInstance().MoveObject(mPlayer, mPlayer.transform.localPosition, mPlayOriPos, 0.1f);
    }

    private void RiderAfterMove()
    {
        GameObject objEffect = UIHelper.GetChildByName(GetAttackEffectPos(), "frameAni", false);
        HandleMgr.getInstance().TextureAni(objEffect, PlayNormalAttackBegin.mAttackEffect_QiBing, 0.8f, !bRedToBlue, true, ResUse.EmFight_NormalAttack);    //说明骑兵本身跑到对面去了 动画反转      
    }

    private void RiderAfterAni()
    {
        // Places the unit 500 units behind its stored position (minus along x when bRedToBlue),
        // restores its scale, and moves it back over 0.2 seconds with blur on during the move.
        mPlayer.transform.localPosition = bRedToBlue ? mPlayOriPos - new Vector3(500.0f, 0.0f, 0.0f) : mPlayOriPos + new Vector3(500.0f, 0.0f, 0.0f);
        mPlayer.transform.localScale = mPlayOriScale;
        HandleMgr.getInstance().MoveObject(mPlayer, mPlayer.transform.localPosition, mPlayOriPos, 0.2f, mPlayStart: OpenBlur, mPlayDone: CloseBlur);
    }

    private void FooterAni()
    {
        // Plays on the effect position itself, then waits 0.7 seconds before FooterAfterAni
        // returns the unit.
        HandleMgr.getInstance().TextureAni(GetAttackEffectPos(), PlayNormalAttackBegin.mAttackEffect_BuBing , 0.8f, !bRedToBlue, true, ResUse.EmFight_NormalAttack);  //说明步兵本身跑到对面去了 动画反转      
        HandleMgr.getInstance().WaitTimes(0.7f, FooterAfterAni);
    }

    private void FooterAfterAni()
    {
        mPlayer.transform.localPosition = bRedToBlue ? mPlayOriPos - new Vector3(500.0f, 0.0f, 0.0f) : mPlayOriPos + new Vector3(500.0f, 0.0f, 0.0f);
        HandleMgr.getInstance().MoveObject(mPlayer, mPlayer.transform.localPosition, mPlayOriPos, 0.2f, mPlayStart: OpenBlur, mPlayDone: CloseBlur);
    }

    private void OpenBlur()
    {
        GameObject cameraBlur = UIManager.GetIns().UICamera;
        // Nothing happens when the UI camera is missing, destroyed, or has no MotionBlur
        // component.
        if (cameraBlur && cameraBlur.gameObject.GetComponent<MotionBlur>())
        {
            cameraBlur.gameObject.GetComponent<MotionBlur>().enabled = true;            
        }
    }

    private void CloseBlur()
    {
        GameObject cameraBlur = UIManager.GetIns().UICamera;
        if (cameraBlur && cameraBlur.gameObject.GetComponent<MotionBlur>())
        {
            cameraBlur.gameObject.GetComponent<MotionBlur>().enabled = false;                          
        }
    }

    protected override void OnEffectDone(int hashCode)
    {
        base.OnEffectDone(hashCode);
    }
}
