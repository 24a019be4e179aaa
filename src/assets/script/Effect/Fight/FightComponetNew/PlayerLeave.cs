/*
 * Plays a card's exit from the fight. It fades the player and its dead-state backdrop out, moves
 * the player from its board position to a leave position, stops its MP effect and destroys its
 * buff effects. The component finishes when the line-path move ends, not when the backdrop fade
 * ends. At that point the player object is deactivated and FightSimulator's join counters are
 * lowered. OnClearRes repeats the backdrop hide and the buff clearing.
 */
using UnityEngine;
using Assets.Script.Effect.Fight.FightEvent;
using System.Collections.Generic;

namespace Assets.Script.Effect.Fight.FightComponetNew
{
    class PlayerLeave : ComponentBase
    {
        private GameObject mTargetPlayer;
        private GameObject mEffectPos;
        private Vector3 mTargetPos = Vector3.zero;
        private Vector3 mLeavePos = Vector3.zero;

        public PlayerLeave(FightEventData fd, GameObject targetPlayer, int iTagCode, GameObject effectPos, Vector3 targetPos, Vector3 leavePos)
            : base(fd)
        {
            mTargetPlayer = targetPlayer;
            mEffectPos = effectPos;
            mTargetPos = targetPos;
            mLeavePos = leavePos;
            SetTagCode(iTagCode);
        }
        public override void CreateComponent()
        {
            mComponentType = ComponentType.CT_PlayerLeave;
            base.CreateComponent();

            FightManager.GetInst().GetFightForm().setRound(eventData.iRoundID);
            FightManager.GetInst().GetFightForm().GetFightSpeed().resetHead();
            PlayerHide();
            PlayerMove();
            PlayDeadBack();
            Assets.Script.Controls.Controls.OCardInfo target = FightManager.GetInst().getCardInfo(eventData.iSourcePlayerID);
            target.StopMpEffectPlay();
            ClearAllBuff();
            // The go-back sound plays only for a card whose current HP is not zero.
            if (target.HpCur != 0)
            {
                AudioPlayer.GetIns().PlayEffectSound("Media/Music/Fight_GoBack");
            }
        }
        private void PlayerHide()
        {
            Dictionary<byte, object> argDic = new Dictionary<byte, object>();
            argDic[2] = 1.0f;
            argDic[3] = 0.0f;
            argDic[4] = 3.0f;
            argDic[5] = 0.0f;

            FightEffectBase FadeEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Alpha, mTargetPlayer, argDic, true);
        }

        private void PlayerMove()
        {
            Dictionary<byte, object> argDic = new Dictionary<byte, object>();
            argDic[2] = mTargetPos;
            argDic[3] = mLeavePos;
            argDic[7] = true;
            argDic[8] = 0.33f;

            FightEffectBase linepathEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_LinePath, mTargetPlayer, argDic, true);
            // Completion hangs on the move alone; the backdrop fade finishes through its own
            // handler.
            linepathEffect.EvnFightEffectDone += OnEffectDone;
        }

        private void OnEffectDone(int hashCode)
        {
            mTargetPlayer.SetActive(false);

            // Already_Join_Card mirrors PlayerJoinNew's capped increment. Both counters are
            // clamped at 0, so extra leaves cannot push them negative.
            if (--FightSimulator.GetInstance().Already_Join_Card < 0)
            {
                FightSimulator.GetInstance().Already_Join_Card = 0;
            }

            if (--FightSimulator.GetInstance().Card_Join_Count < 0)
            {
                FightSimulator.GetInstance().Card_Join_Count = 0;
            }
            ComponentDone(mHashCode);
            UIDebug.LogUI("玩家离开完成");
        }



        private void PlayDeadBack()
        {
            if (mTargetPlayer == null)
            {
                return;
            }
            // The UIFightBack is looked up among the player's parent's children. Without one, no
            // backdrop fade runs.
            GameObject mParent = mTargetPlayer.transform.parent.gameObject;
            UIFightBack fightBack = mParent.GetComponentInChildren<UIFightBack>();
            if (fightBack == null)
            {
                return;
            }
            Dictionary<byte, object> argDic = new Dictionary<byte, object>();
            argDic[2] = 1.0f;
            argDic[3] = 0.0f;
            argDic[4] = 3.0f;
            argDic[5] = 0.0f;
            FightEffectBase FadeEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Alpha, fightBack.mDeadFightBack, argDic, true);
            FadeEffect.EvnFightEffectDone += OnPlayDeadBackDone;
        }
        /// <summary>
        /// Finds the same UIFightBack again rather than keeping a reference, then hides it. It
        /// returns quietly if the player or the backdrop is gone.
        /// </summary>
        private void OnPlayDeadBackDone(int hashCode)
        {
            if (mTargetPlayer == null)
            {
                return;
            }
            GameObject mParent = mTargetPlayer.transform.parent.gameObject;
            UIFightBack fightBack = mParent.GetComponentInChildren<UIFightBack>();
            if (fightBack == null)
            {
                return;
            }
            fightBack.HideFightBack();
        }
        public override void OnClearRes()
        {
            OnPlayDeadBackDone(0);
            ClearAllBuff();
        }
        protected void ClearAllBuff()
        {
            GameObject buffEffect = UIHelper.GetChildByName(mTargetPlayer, "BuffEffect");
            if (buffEffect != null)
            {
                List<GameObject> children = UIHelper.GetAllChildren(buffEffect);
                foreach (GameObject child in children)
                {
                    // Only the children of BuffEffect are destroyed, so the BuffEffect container
                    // stays and PlayerJoinNew can switch it on again later.
                    GameObject.Destroy(child);
                }
            }
        }
    }
}
