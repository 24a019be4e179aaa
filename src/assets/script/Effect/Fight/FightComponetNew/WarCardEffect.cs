/*
 * Plays the battle presentation of a war card. Activation builds a large particle under
 * mEffectNode and one small particle per affected unit, each with the card's text textures swapped
 * in. When the last of these particles finishes, OnWarCardEnd takes one of two paths. It either
 * animates the affected units' card-type icons, with tween callbacks updating UI and battle data
 * and then ending, or it updates the side's war-card icon and ends at once. Ending destroys
 * everything under mEffectNode and reports ComponentDone; inputs come from eventData.warcraftData.
 */
using System;
using System.Collections.Generic;
using Assets.Script.Effect.Fight.FightEffect;
using Assets.Script.Effect.Fight.FightEnum;
using Assets.Script.Controls.NewUICode.Fight;
using Assets.Script.Controls.NewUICode.UICoumon;
using Assets.Script.Controls.Controls;
using UnityEngine;

namespace Assets.Script.Effect.Fight.FightComponetNew
{
	internal class WarCardEffect : ComponentBase
	{
        /// <summary>
        /// All particles are created under this node, and its children are destroyed when the
        /// component ends.
        /// </summary>
        private GameObject mEffectNode;

        public WarCardEffect(FightEvent.FightEventData fd, GameObject mEffectNode)
            : base(fd)
        {
            this.mEffectNode = mEffectNode;
        }

        public override void CreateComponent()
        {
            // An unknown card id ends the component at once, before the component type is set or
            // base.CreateComponent runs.
            var warCcardInfo = WarcraftManager.GetInst().GetWarcraftInfo(eventData.warcraftData.m_nWarCardId);
            if (warCcardInfo == null)
            {
                ComponentDone(mHashCode);
                return;
            }
            mComponentType = ComponentType.CT_WARCARD;
            base.CreateComponent();

            Dictionary<byte, object> mParamsPlayer = new Dictionary<byte, object>();
            string effectName = warCcardInfo.szEffectName;

            string warCardText1 = warCcardInfo.szTextTexName;
            string warCardText2 = warCcardInfo.szTextTexName2;
            string sAttEffectName = warCcardInfo.sAttEffectName;
            // For a random card, the text textures and the extra attached effect come from the
            // rolled entry in m_nRandomDest, while the particle names still follow the original
            // card. An unknown rolled id keeps the original's values.
            if (warCcardInfo.IsRandomWarcraft)
            {
                //如果是随机奇谋，这显示的是随机到的属性
                var randomInfo = WarcraftManager.GetInst().GetWarcraftInfo(eventData.warcraftData.m_nRandomDest);
                if (randomInfo != null)
                {
                    warCardText1 = randomInfo.szTextTexName;
                    warCardText2 = randomInfo.szTextTexName2;
                    sAttEffectName = randomInfo.sAttEffectName;
                }
            }

            // Large and small particles both get ParticleTime 2.0 and the same two material and
            // texture swaps; only the large one also gets ParticleLoadPar1.
            mParamsPlayer[(byte)ParticleEffect.ParticleEffectParameters.ParticleName] = "Effect/" + effectName;
            mParamsPlayer[(byte)ParticleEffect.ParticleEffectParameters.ParticleParent] = mEffectNode;
            mParamsPlayer[(byte)ParticleEffect.ParticleEffectParameters.ParticleTime] = 2.0f;
            mParamsPlayer[(byte)ParticleEffect.ParticleEffectParameters.ParticleChangeMatrial1] = "bingfa_font";
            mParamsPlayer[(byte)ParticleEffect.ParticleEffectParameters.ParticleChangeTexture1] = "bingfa/" + warCardText1;
            mParamsPlayer[(byte)ParticleEffect.ParticleEffectParameters.ParticleChangeMatrial2] = "bingfa_font2";
            mParamsPlayer[(byte)ParticleEffect.ParticleEffectParameters.ParticleChangeTexture2] = "bingfa/" + warCardText2;
            mParamsPlayer[(byte)ParticleEffect.ParticleEffectParameters.ParticleLoadPar1] = "bingfa/" + sAttEffectName;

            // The result is cast to ParticleEffect only to subscribe OnEffectLoad to its load
            // event.
            var particleEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Particle,
                                                                        mEffectNode, mParamsPlayer, true,
                                                                        true);
            ((ParticleEffect)particleEffect).EvnParticleEffectLoad += new ParticleEffect.Delegate_ParticleEffectLoad(this.OnEffectLoad);

            List<GameObject> soldierEffect = new List<GameObject>();
            // The side is chosen once from m_nDWho and applies to every listed unit: below 7 uses
            // red boards, otherwise blue. Units map two per board: red 1–2 go to board 0 and 3–4
            // to board 1, blue 7–8 to board 0 and 9–10 to board 1. m_nWarNumber must not exceed
            // m_nRoleID.Count.
            if (eventData.warcraftData.m_nDWho < 7)
            {
                for (int j = 0; j < eventData.warcraftData.m_nWarNumber; ++j)
                {
                    int index = (eventData.warcraftData.m_nRoleID[j] - 1) / 2;
                    //取到红色小兵的节点
                    soldierEffect.Add(FightManager.GetInst().GetFightForm().GetRedMiniBoard(index).getEffectNode());
                }
            }
            else
            {
                for (int j = 0; j < eventData.warcraftData.m_nWarNumber; ++j)
                {
                    int index = (eventData.warcraftData.m_nRoleID[j] - 7) / 2;
                    //取到蓝色小兵的节点
                    soldierEffect.Add(FightManager.GetInst().GetFightForm().GetBlueMiniBoard(index).getEffectNode());
                }
            }

            int count = 0;
            foreach (GameObject so in soldierEffect)
            {
                ++count;
                Dictionary<byte, object> mParams = new Dictionary<byte, object>();
                string soldierEffectName = string.Empty;
                // The two plain buff effects share one small effect and the advanced random buff
                // has its own; any other card appends "_xiao" to the large effect's name.
                if (warCcardInfo.szEffectName == "TX_BF_buff_gaoji" || warCcardInfo.szEffectName == "TX_BF_buff")
                {
                    soldierEffectName = "TX_BF_buff_xiao";
                }
                else if (warCcardInfo.szEffectName == "TX_BF_buff_suiji_gaoji")
                {
                    soldierEffectName = "TX_BF_buff_suiji_xiao";
                }
                else
                {
                    soldierEffectName = effectName + "_xiao";
                }
                mParams[(byte)ParticleEffect.ParticleEffectParameters.ParticleName] = "Effect/" + soldierEffectName;
                mParams[(byte)ParticleEffect.ParticleEffectParameters.ParticleParent] = so;
                mParams[(byte)ParticleEffect.ParticleEffectParameters.ParticleTime] = 2.0f;
                mParams[(byte)ParticleEffect.ParticleEffectParameters.ParticleChangeMatrial1] = "bingfa_font";
                mParams[(byte)ParticleEffect.ParticleEffectParameters.ParticleChangeTexture1] = "bingfa/" + warCardText1;
                mParams[(byte)ParticleEffect.ParticleEffectParameters.ParticleChangeMatrial2] = "bingfa_font2";
                mParams[(byte)ParticleEffect.ParticleEffectParameters.ParticleChangeTexture2] = "bingfa/" + warCardText2;

                // The small effect is attached under mEffectNode, while ParticleParent points at the
                // unit's node.
                var soldierParticle = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Particle,
                                                                            mEffectNode, mParams, true,
                                                                            true);

                // Only the last small particle subscribes OnWarCardEnd, so the ending sequence
                // starts once, when that particle finishes. With no units, the large particle's
                // finish starts it instead.
                if (count == soldierEffect.Count)
                {
                    soldierParticle.EvnFightEffectDone += new FightEffectBase.Delegate_FightEffectDone(OnWarCardEnd);
                }
            }

            if (soldierEffect.Count == 0)
            {
                particleEffect.EvnFightEffectDone += new FightEffectBase.Delegate_FightEffectDone(OnWarCardEnd);
            }
        }

        /// <summary>
        /// mParam1 is cast to string and used as the image name. A null particle, an empty name or
        /// a missing UIEffectName component each end the call without changes.
        /// </summary>
        protected void OnEffectLoad(GameObject mParticle, object mParam1, object mParam2)
        {
            if (mParticle == null)
                return;

            string textName1 = (string)mParam1;
            if (textName1 == null || textName1.Length == 0)
                return;

            var mEffectName = mParticle.GetComponent<UIEffectName>();
            if (mEffectName == null)
                return;

            mEffectName.setName1Image(textName1);
        }

        protected void OnWarCardEnd(int hashCode)
        {
            //如果没有武将是换兵种类型的，则直接调用结束回调
            if (eventData.warcraftData.m_nRoleID.Count <= 0)
            {
                onEffectEnd(0);
                return;
            }
            bool isFind = false;
            // m_nDoType is read in parallel with m_nRoleID and must be at least as long. Only the
            // first arm-change entry gets isFind false, so exactly one icon carries the ChangeUI
            // and PlayEnd callbacks; ChangeUI applies every unit's change, so one call is enough.
            for (int i = 0; i < eventData.warcraftData.m_nRoleID.Count; i++)
            {
                switch (eventData.warcraftData.m_nDoType[i])
                {
                    case (int)SkillInvolveAdjust.SIA_DIR_ADJUST_CHANGE_ARM_INFANTRY:
                    case (int)SkillInvolveAdjust.SIA_DIR_ADJUST_CHANGE_ARM_CAVALRY:
                    case (int)SkillInvolveAdjust.SIA_DIR_ADJUST_CHANGE_ARM_ARCHER:
                    case (int)SkillInvolveAdjust.SIA_DIR_ADJUST_CHANGE_ARM_ADVISER:
                        ChangeBingZhong(eventData.warcraftData.m_nRoleID[i], isFind);
                        isFind = true;
                        break;
                    default:
                        break;
                }
            }
            // With no arm change among the units, the icon update and the end happen immediately,
            // without any animation.
            if (!isFind)
            {
                //发送奇谋改变事件
                PlayChangeSkill();
                onEffectEnd(0);
            }
        }

        /// <summary>
        /// 兵种改变的表现
        /// </summary>
        /// <param name="nRoleId"></param>
        /// <param name="bFind"></param>
        protected void ChangeBingZhong(int nRoleId, bool bFind)
        {
            // Every arm-change unit spins three full turns (1080 degrees) around Y. The first one
            // also scales from 1 to 1.5 with ChangeUI as callback, then back to 1 with PlayEnd,
            // which ends the component. The others only get the shrink tween without a callback.
            UICardTypeInfo mInfo = GetCardType(nRoleId);

            var mInfoObject = mInfo.gameObject;
            HandleMgr.getInstance().RatoteObject(mInfoObject, new Vector3(0, 1, 0), 360f * 3, 0.5f, 0.2f, null);
            if (!bFind)
            {
                //第一个数据用作图标的改变
                HandleMgr.getInstance().ScaleObject(mInfoObject, new Vector3(1, 1, 1), new Vector3(1.5f, 1.5f, 1.5f), 0.2f, 0, ChangeUI);
                HandleMgr.getInstance().ScaleObject(mInfoObject, new Vector3(1.5f, 1.5f, 1.5f), new Vector3(1, 1, 1), 0.2f, 0.7f, PlayEnd);
            }
            else
            {
                HandleMgr.getInstance().ScaleObject(mInfoObject, new Vector3(1.5f, 1.5f, 1.5f), new Vector3(1, 1, 1), 0.2f, 0.7f, null);
            }
        }

        /// <summary>
        /// Examples: unit 4 is red board (4-1)/2 = 1 with odd offset 3, so its second card type;
        /// unit 9 is blue board (9-7)/2 = 1 with even offset 2, so its first card type.
        /// </summary>
        private UICardTypeInfo GetCardType(int nRoleId)
        {
            UICardTypeInfo mInfo = null;
            if (nRoleId <= 6)
            {
                if ((nRoleId - 1) % 2 == 0)
                {
                    mInfo = FightManager.GetInst().GetFightForm().GetRedMiniBoard((nRoleId - 1) / 2).mFirstCardType;
                }
                else
                {
                    mInfo = FightManager.GetInst().GetFightForm().GetRedMiniBoard((nRoleId - 1) / 2).mSecondCardType;
                }
            }
            else
            {
                if ((nRoleId - 7) % 2 == 0)
                {
                    mInfo = FightManager.GetInst().GetFightForm().GetBlueMiniBoard((nRoleId - 7) / 2).mFirstCardType;
                }
                else
                {
                    mInfo = FightManager.GetInst().GetFightForm().GetBlueMiniBoard((nRoleId - 7) / 2).mSecondCardType;
                }
            }
            return mInfo;
        }

        /// <summary>
        /// Applies each unit's arm change to both the card-type icon and the current battle's card
        /// profession. Other do types are left alone, and units whose card type is null are
        /// skipped.
        /// </summary>
        private void ChangeUI()
        {
            for (int i = 0; i < eventData.warcraftData.m_nRoleID.Count; i++)
            {
                var mInfo = GetCardType(eventData.warcraftData.m_nRoleID[i]);
                if (mInfo==null )
                {
                    continue;
                }
                UIDebug.LogError("********" + eventData.warcraftData.m_nDoType[i] + "********" + (SkillInvolveAdjust)eventData.warcraftData.m_nDoType[i]);
                switch (eventData.warcraftData.m_nDoType[i])
                {
                    case (int)SkillInvolveAdjust.SIA_DIR_ADJUST_CHANGE_ARM_INFANTRY:
                        mInfo.setBingZhong((int)FightDataSwitch.CARD_TYPE.CT_INFANTRY);
                        BattleManager.GetInst().GetCurrentBattle().SetCardProfession(eventData.warcraftData.m_nRoleID[i], (int)FightDataSwitch.CARD_TYPE.CT_INFANTRY);
                        break;
                    case (int)SkillInvolveAdjust.SIA_DIR_ADJUST_CHANGE_ARM_CAVALRY:
                        mInfo.setBingZhong((int)FightDataSwitch.CARD_TYPE.CT_CAVALRY);
                        BattleManager.GetInst().GetCurrentBattle().SetCardProfession(eventData.warcraftData.m_nRoleID[i], (int)FightDataSwitch.CARD_TYPE.CT_CAVALRY);
                        break;
                    case (int)SkillInvolveAdjust.SIA_DIR_ADJUST_CHANGE_ARM_ARCHER:
                        mInfo.setBingZhong((int)FightDataSwitch.CARD_TYPE.CT_ARCHER);
                        BattleManager.GetInst().GetCurrentBattle().SetCardProfession(eventData.warcraftData.m_nRoleID[i], (int)FightDataSwitch.CARD_TYPE.CT_ARCHER);
                        break;
                    case (int)SkillInvolveAdjust.SIA_DIR_ADJUST_CHANGE_ARM_ADVISER:
                        mInfo.setBingZhong((int)FightDataSwitch.CARD_TYPE.CT_STRATEGIST);
                        BattleManager.GetInst().GetCurrentBattle().SetCardProfession(eventData.warcraftData.m_nRoleID[i], (int)FightDataSwitch.CARD_TYPE.CT_STRATEGIST);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Runs as the callback of the first arm-change unit's shrink tween, so the icon update and
        /// the end follow the animation.
        /// </summary>
        protected void PlayEnd()
        {
            //发送奇谋改变事件
            PlayChangeSkill();
            onEffectEnd(0);
        }

        /// <summary>
        /// 兵法图标的改变
        /// </summary>
        private void PlayChangeSkill()
        {
            // Finds the acting unit's board from m_nDWho with the same two-per-board mapping. A
            // missing board or icon leaves things unchanged, and a random card resolves to its
            // rolled entry before the icon is changed.
            OFightPositionBoard mBoard = null;
            if (eventData.warcraftData.m_nDWho <= 6)
            {
                mBoard = FightManager.GetInst().GetFightForm().GetRedMiniBoard((eventData.warcraftData.m_nDWho - 1) / 2);
            }
            else
            {
                mBoard = FightManager.GetInst().GetFightForm().GetBlueMiniBoard((eventData.warcraftData.m_nDWho - 7) / 2);
            }
            if (mBoard != null)
            {
                var mIcon = mBoard.getBingFaIcon();
                if (mIcon != null)
                {
                    int warCardId = eventData.warcraftData.m_nWarCardId;
                    var warCardInfo = WarcraftManager.GetInst().GetWarcraftInfo(warCardId);
                    if (warCardInfo.IsRandomWarcraft)
                    {
                        warCardInfo = WarcraftManager.GetInst().GetWarcraftInfo(eventData.warcraftData.m_nRandomDest);
                    }
                    if (warCardInfo == null)
                    {
                        UIDebug.Log("没有冰法信息:" + warCardId,UIDebugLogType.Debug);
                        return;
                    }
                    mIcon.ChangeWarcraft(warCardInfo);
                }
            }
        }

        /// <summary>
        /// Destroys every child of mEffectNode, including any particles still there, then reports
        /// completion with the component's own mHashCode.
        /// </summary>
        protected void onEffectEnd(int hashCode)
		{
			UIHelper.DestroyChildren(mEffectNode, string.Empty);
			
			ComponentDone(mHashCode);
		}
		
		/// <summary>
		/// Activation and Init both rebuild through CreateComponent, so calling either twice
		/// creates a second set of particles.
		/// </summary>
		public override void ActiveComponent()
		{
			Init();
		}
		
		public override void Init()
		{
			CreateComponent();
		}
	}
}
