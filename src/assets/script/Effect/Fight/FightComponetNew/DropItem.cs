/*
 * Plays one drop effect per entry of a FightEventDropItem, one after another. PlayDropEffect
 * checks the list bounds, CalPlayEffect picks the effect path and duration for the entry's drop
 * type, and HandleMgr plays it. When it ends, OnPlayDropEffectDone adds the drop to the fight top
 * bar, advances nIndex and plays the next entry. The component finishes after the last entry, on
 * an unknown drop type, or when starting the first effect throws.
 */
using System;
using UnityEngine;
using Assets.Script.Common;
using Assets.Script.Effect.Fight.FightEvent;
using Assets.Script.Effect.Fight.FightEvent.SmallEvent;
using Assets.Script.Effect.Fight.FightComponetNew;

namespace Assets.Script.Effect.Fight.FightComponetNew
{
    class DropItem : ComponentBase
    {
        private const string mDropCardEffect = "Effect/TX_diaoluo_kapai";
        private const float fCardEffectTime = 1.5f;
        private const string mDropItemEffect = "Effect/TX_diaoluo_daoju";
        private const float fItemEffectTime = 1.5f;
        private const string mDropMoneyEffect = "Effect/TX_diaoluo_yinbi";
        private const float fMoneyEffectTime = 1.5f;

        private float fPlayEffectTime;
        private string sPlayEffect = string.Empty;
 
        /// <summary>
        /// Position in mItemList, shared by CalPlayEffect and OnPlayDropEffectDone. It starts at 0
        /// and only OnPlayDropEffectDone increments it.
        /// </summary>
        private int nIndex;

        private GameObject mEffectPos;

        public DropItem(FightEventData fd, GameObject effectPos)
            : base(fd)
        {
            mEffectPos = effectPos;
        }

        public override void CreateComponent()
        {
            mComponentType = ComponentType.CT_DropItem;
            base.CreateComponent();

            // If starting the first effect throws, the exception is logged and the component still
            // reports done.
            try
            {
                PlayDropEffect(0);
            }
            catch (System.Exception ex)
            {
                UIDebug.LogUI(ex.ToString());
                OnEffectDone(0);
            }
        }

        public override void ActiveComponent()
        {
            Init();
        }

        /// <summary>
        /// Sets sPlayEffect and fPlayEffectTime for the entry at the field nIndex. Cards, cash and
        /// the four item-like types each map to their own effect. Any other type, or an exception
        /// while reading the entry, returns false.
        /// </summary>
        protected bool CalPlayEffect()
        {
            FightEventDropItem fevent = (FightEventDropItem)eventData;  

            try
            {
                DropItemSub dis = fevent.mItemList[nIndex];

                switch (dis.mDropType)
                {
                    case sCDropItemType.DROP_CARD:
                        {
                            fPlayEffectTime = fCardEffectTime;
                            sPlayEffect = mDropCardEffect;
                        }
                        break;
                    case sCDropItemType.DROP_SPIRIT:
                    case sCDropItemType.DROP_SKILL_POINT:
                    case sCDropItemType.DROP_EXP:
                    case sCDropItemType.DROP_PERSIST_SCORE:
                        {
                            fPlayEffectTime = fItemEffectTime;
                            sPlayEffect = mDropItemEffect;
                        }
                        break;
                    case sCDropItemType.DROP_CASH:
                        {
                            fPlayEffectTime = fMoneyEffectTime;
                            sPlayEffect = mDropMoneyEffect;
                        }
                        break;
                    default:
                        return false;
                } 
            }
            catch (System.Exception ex)
            {
                UIDebug.LogUI(ex.ToString());
                return false;
            }

            return true;
        }

        protected void PlayDropEffect(int nIndex)
        {
            FightEventDropItem fevent = (FightEventDropItem)eventData;

            // The parameter is used only for this bounds check; CalPlayEffect reads the field, so
            // callers pass the field's value. With two entries, index 0 plays, then 1, then 2 is
            // not below Count and the component finishes. An empty list finishes at once.
            if (nIndex >= fevent.mItemList.Count)
            {
                OnEffectDone(0);
                return;
            }

            // An entry with an unknown type ends the whole component, so later entries are not
            // played.
            if (!CalPlayEffect())
            {
                OnEffectDone(0);
                return;
            }

            HandleMgr.getInstance().OnlyEffect(mEffectPos, sPlayEffect, fPlayEffectTime, false, ResUse.EmNormal, 0f, new PlayBase.Delegate_PlayDone(OnPlayDropEffectDone));
        }

        /// <summary>
        /// A card or an item-like drop adds 1 to its counter; cash adds the entry's mDropValue.
        /// </summary>
        protected void OnPlayDropEffectDone()
        {
            FightEventDropItem fevent = (FightEventDropItem)eventData;
            DropItemSub dis = fevent.mItemList[nIndex];
            switch (dis.mDropType)
            {
                case sCDropItemType.DROP_CARD:
                    {
                        FightManager.GetInst().GetFightForm().GetFightTop().addDropCard(1);
                    }
                    break;
                case sCDropItemType.DROP_SPIRIT:
                case sCDropItemType.DROP_SKILL_POINT:
                case sCDropItemType.DROP_EXP:
                case sCDropItemType.DROP_PERSIST_SCORE:
                    {
                        FightManager.GetInst().GetFightForm().GetFightTop().addDropItem(1);
                    }
                    break;
                case sCDropItemType.DROP_CASH:
                    {
                        FightManager.GetInst().GetFightForm().GetFightTop().addDropMoney(dis.mDropValue);
                    }
                    break;
            }

            nIndex++;
            PlayDropEffect(nIndex);
        }


        public override void Init()
        {
            CreateComponent();
        }


        /// <summary>
        /// Ignores hashCode and reports this component's own mHashCode.
        /// </summary>
        public void OnEffectDone(int hashCode)
        {
            ComponentDone(mHashCode);
        }
    }
}
