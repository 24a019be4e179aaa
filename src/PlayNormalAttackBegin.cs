/*
 * Plays the opening of a normal attack for a unit, chosen by a job number. PrePlayHandle stores
 * the unit's starting local position and scale, which the delayed callbacks use to put it back.
 * PlayEffect plays a sound and starts moves, scales and effects, chaining later steps through done
 * callbacks and timed waits. When bRedToBlue is false, it reverses the move direction and flips
 * the texture animations.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayNormalAttackBegin : PlayBase
{
    public static string mAttackEffect_BuBing = "Effect/TX_JN_hit_bubing_start";       //步兵
    public static string mAttackEffect_QiBing = "Effect/TX_JN_hit_qibing_start";       //骑兵
    public static string mAttackEffect_Begin_GongBing = "Effect/TX_JN_hit_gongjian_start";    //弓兵
    public static string mAttackEffect_MouShi1 = "Effect/TX_JN_hit_moushi_chufa";      //谋士
    public static string mAttackEffect_MouShi2 = "Effect/TX_JN_hit_moushi_chufa2";      //谋士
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
        nJob = GetParam<int>(1);
        bRedToBlue = GetParam<bool>(2);

        // Captured before any movement, so the later returns aim at the true start even though the
        // effects change the position and scale.
        mPlayOriPos = mPlayer.transform.localPosition;
        mPlayOriScale = mPlayer.transform.localScale;
    }

    protected override void PlayEffect()
    {
        switch (nJob)
        {
            case 1:       //骑兵
                AudioPlayer.GetIns().PlayEffectSound("Media/Sound/Fight_normal_sowar");
                // Job 1 dashes 200 units along x (plus when bRedToBlue, minus otherwise) while
                // shrinking to zero scale over the same 0.2 seconds. RiderAfterMove runs when the
                // move ends.
                HandleMgr.getInstance().MoveObject(mPlayer, mPlayer.transform.localPosition, bRedToBlue ? mPlayer.transform.localPosition + new Vector3(200.0f, 0.0f, 0.0f) : mPlayer.transform.localPosition - new Vector3(200.0f, 0.0f, 0.0f), 0.2f, mPlayStart: OpenBlur, mPlayDone: RiderAfterMove);
                HandleMgr.getInstance().ScaleObject(mPlayer, mPlayer.transform.localScale, Vector3.zero, 0.2f);
                break;
            case 2:       //步兵
                AudioPlayer.GetIns().PlayEffectSound("Media/Sound/Fight_normal_infantry");
                GameObject objEffect = UIHelper.GetChildByName(GetAttackEffectPos(), "frameAni");

                // Job 2 travels 885 units in 0.3 seconds, and FooterAni starts 0.2 seconds in,
                // before the move has finished.
                HandleMgr.getInstance().MoveObject(mPlayer, mPlayer.transform.localPosition, bRedToBlue ? mPlayer.transform.localPosition + new Vector3(885.0f, 0.0f, 0.0f) : mPlayer.transform.localPosition - new Vector3(885.0f, 0.0f, 0.0f), 0.3f, mPlayStart: OpenBlur, mPlayDone: CloseBlur);
                HandleMgr.getInstance().WaitTimes(0.2f, FooterAni);
                break;
            case 4:       //谋士
                AudioPlayer.GetIns().PlayEffectSound("Media/Sound/Fight_normal_ideaman");
                GameObject objEffect2 = UIHelper.GetChildByName(GetAttackEffectPos(), "frameAni");

                // Job 4 does not move. The unit scales from 1.1 times its stored scale back to
                // that scale over 0.8 seconds.
                HandleMgr.getInstance().ScaleObject(mPlayer, mPlayOriScale * 1.1f, mPlayOriScale, 0.8f);
                HandleMgr.getInstance().OnlyEffect(GetAttackEffectPos(), mAttackEffect_MouShi1, 0.8f, true, ResUse.EmFight_NormalAttack);
                HandleMgr.getInstance().TextureAni(objEffect2, mAttackEffect_MouShi2, 1.0f, !bRedToBlue, true, ResUse.EmFight_NormalAttack, 0.2f);
                break;
            case 5:       //弓兵
                AudioPlayer.GetIns().PlayEffectSound("Media/Sound/Fight_normal_archer");
                // Job 5 moves 140 units against the direction jobs 1 and 2 use. Worked through:
                // moveTime = 140 / 0.5 = 280, and num = 280 * 280 / 280 = 280, which is the
                // constant deceleration that brings a speed of moveTime to zero over offsetMove.
                float offsetMove = 140f;
                Vector3 v3 = bRedToBlue ? mPlayer.transform.localPosition - new Vector3(offsetMove, 0.0f, 0.0f) : mPlayer.transform.localPosition + new Vector3(offsetMove, 0.0f, 0.0f);
                float fTime = 0.5f;
                float moveTime = offsetMove / fTime;
                float num = moveTime * moveTime / (2.0f * offsetMove);

                HandleMgr.getInstance().MoveObject(mPlayer, mPlayer.transform.localPosition, v3, moveTime, num, 0.0f, OpenBlur, CloseBlur);
                HandleMgr.getInstance().WaitTimes(0.3f, ShootterEffect);
                // At 0.5 seconds ShootterAttackPlayerBack returns the unit to its stored position
                // over 0.1 seconds, starting from wherever the move has reached.
                HandleMgr.getInstance().WaitTimes(fTime, ShootterAttackPlayerBack);
                break;
            default:
                break;
        }
    }

    private void ShootterEffect()
    {
        GameObject objEffect = UIHelper.GetChildByName(GetAttackEffectPos(), "frameAni");
        HandleMgr.getInstance().TextureAni(objEffect, mAttackEffect_Begin_GongBing, 0.6f, !bRedToBlue, true, ResUse.EmFight_NormalAttack);    //说明弓兵本身跑到对面去了 动画反转
    }

    private void ShootterAttackPlayerBack()
    {
        HandleMgr.getInstance().MoveObject(mPlayer, mPlayer.transform.localPosition, mPlayOriPos, 0.1f);
    }

    private void RiderAfterMove()
    {
        CloseBlur();
        GameObject objEffect = UIHelper.GetChildByName(GetAttackEffectPos(), "frameAni");
        HandleMgr.getInstance().TextureAni(objEffect, mAttackEffect_QiBing, 0.8f, !bRedToBlue, true, ResUse.EmFight_NormalAttack);    //说明骑兵本身跑到对面去了 动画反转      
        HandleMgr.getInstance().WaitTimes(1.1f, RiderAfterAni);
    }

    private void RiderAfterAni()
    {
        // The unit reappears 500 units behind its start and slides forward to it. For example,
        // with a start at x 0 and bRedToBlue, it jumps to -500 and moves to 0 in 0.2 seconds. The
        // scale is restored because the dash shrank it to zero.
        mPlayer.transform.localPosition = bRedToBlue ? mPlayOriPos - new Vector3(500.0f, 0.0f, 0.0f) : mPlayOriPos + new Vector3(500.0f, 0.0f, 0.0f);
        mPlayer.transform.localScale = mPlayOriScale;
        HandleMgr.getInstance().MoveObject(mPlayer, mPlayer.transform.localPosition, mPlayOriPos, 0.2f, mPlayStart: OpenBlur, mPlayDone: CloseBlur);
    }

    private void FooterAni()
    {
        // Unlike the other jobs, this animation plays on the effect position itself, not on its
        // "frameAni" child.
        HandleMgr.getInstance().TextureAni(GetAttackEffectPos(), mAttackEffect_BuBing, 0.8f, !bRedToBlue, true, ResUse.EmFight_NormalAttack);  //说明步兵本身跑到对面去了 动画反转      
        HandleMgr.getInstance().WaitTimes(0.7f, FooterAfterAni);
    }

    private void FooterAfterAni()
    {
        // Same return as the job 1 path, but the scale is left alone because job 2 never changes
        // it.
        mPlayer.transform.localPosition = bRedToBlue ? mPlayOriPos - new Vector3(500.0f, 0.0f, 0.0f) : mPlayOriPos + new Vector3(500.0f, 0.0f, 0.0f);
        HandleMgr.getInstance().MoveObject(mPlayer, mPlayer.transform.localPosition, mPlayOriPos, 0.2f, mPlayStart: OpenBlur, mPlayDone: CloseBlur);
    }

    private void OpenBlur()
    {
        GameObject cameraBlur = UIManager.GetIns().UICamera;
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

    /// <summary>
    /// Returns the effect paths played for a job: two for job 4, and one each for jobs 1, 2 and 5.
    /// Any other job gives an empty list, and each call builds a new list.
    /// </summary>
    static public List<string> GetJobEffectName(int nJob)
    {
        List<string> vecEffect = new List<string>();
        vecEffect.Clear();
        switch (nJob)
        {
            case 1:  
                vecEffect.Add(mAttackEffect_QiBing);
                break;
            case 2:
                vecEffect.Add(mAttackEffect_BuBing);
                break;
            case 4:
                vecEffect.Add(mAttackEffect_MouShi2);
                vecEffect.Add(mAttackEffect_MouShi1);
                break;
            case 5:
                vecEffect.Add(mAttackEffect_Begin_GongBing);
                break;
            default:
                break;
        }

        return vecEffect;
    }
}
