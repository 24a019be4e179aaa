/*
 * Plays the cut-in for a FightEventSecretActived skill, then updates the acting side's mini-board
 * icon. Source ids up to 6 count as red and larger ids as blue; that choice picks the panel
 * prefab, animation, portrait slot and mini board. CreateComponent creates the panel, broadcasts a
 * voice request, sets the portrait and skill-name images, and starts the animation. A key frame
 * shows the "Effect" child, and when the animation ends a 0.01 second wait leads to OnEffectDone,
 * which hides the panel, swaps the icon's skill and finishes.
 */
using System.Collections.Generic;
using Assets.Script.Common;
using Assets.Script.Controls;
using Assets.Script.Controls.Controls;
using UnityEngine;
using Assets.Script.Effect.Fight.FightEvent;
using Assets.Script.Controls.NewUICode.Fight;
using Assets.Script.Effect.Fight.FightComponetNew;


namespace Assets.Script.Effect.Fight.FightComponetNew
{
    class JunShiSkill : ComponentBase
    {
        private static string sBlueAni = "Fight/Fight_JunShi_Up";
        private static string sRedAni = "Fight/Fight_JunShi_Down";
        /// <summary>
        /// Set by InitJunShiSkill to the side's animation; CreateComponent reads it only after that
        /// call.
        /// </summary>
        private string sAniName = string.Empty;

        private static string sJunShiSkillPanelRed = "Effect/TX_Junshiji_Red";
        private static string sJunShiSkillPanelBlue = "Effect/TX_Junshiji_Blue";

        /// <summary>
        /// Built in the constructor from GetImageInfoPath plus image1 and image2. They stay empty
        /// when the effect info or image info is missing.
        /// </summary>
        private string sSkillName1 = string.Empty;
        private string sSkillName2 = string.Empty;

        private GameObject mJunShiSkillPanel = null;

        public JunShiSkill(FightEventData fd,string sRoleImg,bool bUp)
            : base(fd)
        {
            // The source player id becomes the tag code. fd must be a FightEventSecretActived for
            // the cast below.
            SetTagCode(fd.iSourcePlayerID);

            FightEventSecretActived secert = (FightEventSecretActived)(fd);
            EffectInfo effect = NewSkillManager.GetInst().GetEffectInfo(secert.nSkillId);
            // Missing effect info logs and returns with empty skill names; the cut-in still plays.
            if (effect == null)
            {
                UIDebug.Log("没有技能效果, 效果Id 为" + secert.nSkillId.ToString(), UIDebugLogType.Debug);
                return;
            }

            ImageInfoData imageInfo = NewSkillManager.GetInst().GetImageInfo(effect.skillNameImg);
            if (imageInfo != null)
            {
                sSkillName1 = NewSkillManager.GetInst().GetImageInfoPath() + imageInfo.image1;
                sSkillName2 = NewSkillManager.GetInst().GetImageInfoPath() + imageInfo.image2;
            }
        }

        /// <summary>
        /// Red and blue differ only in prefab and animation. In both cases the copy keeps the
        /// prefab's local position, is parented under the group node and gets unit scale.
        /// </summary>
        private void InitJunShiSkill()
        {
            if (eventData.iSourcePlayerID <= 6)
            {
                GameObject resPrefab = (GameObject)ResourceManager.GetIns().LoadCacheRes(sJunShiSkillPanelRed, ResUse.EmFight_JunShi, ResType.EmSrcouceRes);
                mJunShiSkillPanel = (GameObject)GameObject.Instantiate(resPrefab);  
                mJunShiSkillPanel.transform.parent = FightManager.GetInst().GetFightForm().GetGroupNode().transform;
                mJunShiSkillPanel.transform.localPosition = resPrefab.transform.localPosition;
                mJunShiSkillPanel.transform.localScale = Vector3.one;
                sAniName = sRedAni;
            }
            else
            {
                GameObject resPrefab = (GameObject)ResourceManager.GetIns().LoadCacheRes(sJunShiSkillPanelBlue, ResUse.EmFight_JunShi, ResType.EmSrcouceRes);
                mJunShiSkillPanel = (GameObject)GameObject.Instantiate(resPrefab);
                mJunShiSkillPanel.transform.parent = FightManager.GetInst().GetFightForm().GetGroupNode().transform;
                mJunShiSkillPanel.transform.localPosition = resPrefab.transform.localPosition;
                mJunShiSkillPanel.transform.localScale = Vector3.one;
                sAniName = sBlueAni;
            }
        }

        /// <summary>
        /// Queues only the panel for the source's side, under EmFight_JunShi, with the same path
        /// InitJunShiSkill later loads.
        /// </summary>
        public override void OnPreLoadRes()
        {
            if (eventData.iSourcePlayerID <= 6)
            {
                ResPreloader.PushPreloaderList(new ResCacheInfo(sJunShiSkillPanelRed, ResType.EmSrcouceRes, ResUse.EmFight_JunShi));
            }
            else
            {
                ResPreloader.PushPreloaderList(new ResCacheInfo(sJunShiSkillPanelBlue, ResType.EmSrcouceRes, ResUse.EmFight_JunShi));
            }            

            ResPreloader.PreloadRes("JunShiSkill");
            return;
        }
        
        //发动方换成自己的卡牌图片
        private void changeRole()
        {
            // Each missing child or component returns early and keeps the prefab's portrait.
            GameObject cardImg = UIHelper.GetChildByName(mJunShiSkillPanel, "CardImg");
            if (cardImg == null)
            {
                return;
            }
            GameObject imgobj = UIHelper.GetChildByName(cardImg, "Texture");
            if (imgobj == null)
            {
                return;
            }
            UITexture imgRole = imgobj.GetComponent<UITexture>();
            if (imgRole == null)
            {
                return;
            }

            FightEventSecretActived Event = (FightEventSecretActived)(eventData);
            if (Event == null)
            {
                return;
            }

            string mCardImageName = string.Empty;
            // The red slot index is id - 1 and the blue one is id - 7; for example, id 2 is red
            // index 1 and id 9 is blue index 2.
            if (Event.iSourcePlayerID <= 6)
            {
                mCardImageName = BattleManager.GetInst().GetCurrentBattle().GetCardImageName(BattleQueueInfo.BattleQueueInfoType.BQIT_Red, Event.iSourcePlayerID - 1);
            }
            else
            {
                mCardImageName = BattleManager.GetInst().GetCurrentBattle().GetCardImageName(BattleQueueInfo.BattleQueueInfoType.BQIT_Blue, Event.iSourcePlayerID - 7);
            }
            
            UIHelper.SetRoleTexture(imgRole, mCardImageName, ResUse.EmFight_AttackZone);
        }

        public override void CreateComponent()
        {
            mComponentType = ComponentType.CT_JunShiSkill;
            base.CreateComponent();

            // Must run first, because changeRole, changeSkillName and the animation all use the
            // panel it creates.
            InitJunShiSkill();


            NewCardInfo mNewCardInfo = BattleManager.GetInst().GetCardData(eventData.iSourcePlayerID);
            if (mNewCardInfo != null)
            {
                // The voice is requested by broadcast with the card's sound id and the EmSercret
                // type; without card data no sound is requested.
                MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_PlayRandomSound, new MsgEventParam(mNewCardInfo.m_nSoundId ,AudioPlayer.RandomSoundType.EmSercret));
            }
            
            changeRole();
            // changeSkillName also hides the "Effect" child, which stays hidden until OnKeyFrame
            // shows it.
            changeSkillName();
            mJunShiSkillPanel.SetActive(true);

            Dictionary<byte, object> dic = new Dictionary<byte, object>();
            dic[(byte)FightEffectParamPDF.paramRes] = sAniName;
            dic[(byte)FightEffectParamPDF.paramFather] = mJunShiSkillPanel;
            AnimationEffect aniModel = (AnimationEffect)FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Ani, mJunShiSkillPanel, dic);
            aniModel.EvnFightEffectDone += OnAniFinish;
            aniModel.registerKeyFrame(OnKeyFrame);
        }

        /// <summary>
        /// Adds a 0.01 second wait on the panel before OnEffectDone; hashCode is not used.
        /// </summary>
        private void OnAniFinish(int hashCode )
        {
            Dictionary<byte, object> dic = new Dictionary<byte, object>();
            dic[(byte)FightEffectParamPDF.paramWaitTime] = 0.01f;
            FightEffectBase effectDone = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, mJunShiSkillPanel, dic);
            effectDone.EvnFightEffectDone += OnEffectDone;
        }

        /// <summary>
        /// Hides the effect and the panel, updates the mini board, then reports mHashCode. The
        /// panel object is kept until OnClearRes.
        /// </summary>
        private void OnEffectDone(int hashCode)
        {  
            GameObject particle = UIHelper.GetChildByName(mJunShiSkillPanel, "Effect");
            particle.SetActive(false);

            mJunShiSkillPanel.SetActive(false);
            PlayChangeSkill();
            ComponentDone(mHashCode);
        }

        private void PlayChangeSkill()
        {
            OFightPositionBoard miniBoard = null;
            if (eventData.iSourcePlayerID <= 6)
            {
                // Two source slots share one mini board through (id - 1) / 2. Red ids 1–2 map to
                // board 0, 3–4 to 1 and 5–6 to 2; blue ids 7–8 map to 0, 9–10 to 1, and so on.
                miniBoard = FightManager.GetInst().GetFightForm().GetRedMiniBoard((eventData.iSourcePlayerID - 1) / 2);
            }
            else
            {
                miniBoard = FightManager.GetInst().GetFightForm().GetBlueMiniBoard((eventData.iSourcePlayerID - 7) / 2);
            }

            if (miniBoard != null)
            {
                UIJunShiIcon uiJunShiIcon = miniBoard.getJunShiIcon();

                if (uiJunShiIcon != null)
                {
                    FightEventSecretActived secert = (FightEventSecretActived)(eventData);
                    NewSkillInfo newskill = NewSkillManager.GetInst().GetSkill(secert.nSkillId);
                    // Missing skill info logs and leaves the icon unchanged.
                    if (newskill == null)
                    {
                        UIDebug.Log("没有技能效果, 效果Id 为" + secert.nSkillId.ToString(), UIDebugLogType.Debug);
                        return;
                    }
                    uiJunShiIcon.ChangeSkill(newskill);
                }
                
            }
        }

        /// <summary>
        /// 因再CreateComponent里面要用到Activie的信息所以就放在此处
        /// </summary>
        public override void ActiveComponent()
        {
            Init();
        }

        public override void Init()
        {
            CreateComponent();
        }

        /// <summary>
        /// Shows the "Effect" child each time the animation reaches a key-frame event.
        /// </summary>
        public void OnKeyFrame(AnimationEvent et)
        {
            GameObject particle = UIHelper.GetChildByName(mJunShiSkillPanel, "Effect");
            if (particle != null)
            {
                particle.SetActive(true);
            }
        }

        private void changeSkillName()
        {
            GameObject particle = UIHelper.GetChildByName(mJunShiSkillPanel, "Effect");
            if (particle != null)
            {
                UIEffectName uieffectname = particle.GetComponent<UIEffectName>();
                if (uieffectname != null)
                {
                    uieffectname.setName1Image(sSkillName1);
                    uieffectname.setName2Image(sSkillName2);
                }
                particle.SetActive(false); 

            }
        }
        
        public override void OnClearRes()
        {
            // Unity's bool test on the GameObject skips Destroy when the panel was never created
            // or is already destroyed.
            if (mJunShiSkillPanel)
            {
                GameObject.Destroy(mJunShiSkillPanel);
            }
            
        }
    }
}
