/*
 * Plays the pre-battle aura sequence for two six-slot teams. A lineup panel shows each team's
 * cards, and every slot with an aura skill plays a trigger effect. Then one round runs per slot
 * index, with light sweeps, that slot's aura particles and card pulses, and a final end burst
 * comes before the component reports done. The constructor fills the per-team slot lists from a
 * halo event, and OnPreLoadRes queues the needed resources and builds the hidden panel.
 * ActiveComponent starts a chain of FET_Wait and particle effects whose done events call the next
 * step, and nPlayIndex is the shared cursor: it starts at -1, OnPlayTriggerDone advances it, and
 * reaching 6 ends the chain. Red cards are numbered 1 to 6 and blue cards 7 to 12 in
 * BattleManager's card data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Script.Controls;
using Assets.Script.Controls.NewUICode.Fight;
using Assets.Script.Common;
using FightEvent = Assets.Script.Effect.Fight.FightEvent;

/// <summary>
/// 灵犀相通，包括堡垒后的几大光环闪电
/// </summary>
public class AuraRelNew : ComponentBase
{
    // 人物受到buff后的放大时间
    private const float fCardEffectTime = 0.3f;
    // 人物放大的尺寸
    private const float fCardScaleSize = 1.1f;
    // 若无光环关系的等待时间
    private const float fNoAuraRelWaitTime = 0.5f;
    // 等待开始光环的时间
    private const float fAuraRelWaitTime = 0.2f;

    // 整体的灵犀相通容器
    private UILineupDisplay mLineupDisplay;

    // 触发灵犀相通的特效数据
    private FightEffectData mEffectData = new FightEffectData();

    // 播放特效的索引
    private int nPlayIndex;

    // 红队是否能触发灵犀，0表示不管内容，1表示有内容，-1表示不能触发灵犀
    private List<int> mRedList = new List<int>();
    // 红队灵犀技能数据
    private List<EffectInfo> mRedSkillList = new List<EffectInfo>();
    // 蓝队是否能触发灵犀，0表示不管内容，1表示有内容，-1表示不能触发灵犀
    private List<int> mBlueList = new List<int>();
    // 蓝队灵犀技能数据
    private List<EffectInfo> mBlueSkillList = new List<EffectInfo>();
    // 灵犀相通特效要起始移动位置
    private float fBlueMoveStart = -269;
    // 灵犀相通特效要移动的结束位置
    private float fBlueMoveEnd = 670;
    // 灵犀相通特效要起始移动位置
    private float fRedMoveStart = -710;
    // 灵犀相通特效要移动的结束位置
    private float fRedMoveEnd = 170;

    // 灵犀相通的结束特效
    private string sEndEffect = "Effect/TX_GH_zhenfa_guang_2";
    // 灵犀相通的方框特效
    private string sBlockEffect = "Effect/TX_GH_zhenfa_guang_4";
    // 无属相的特效
    private string sSpecialEffect = "Effect/TX_GH_wushuxing";

	/// <summary>
	/// The halo data is read right away, so the per-team lists are sized and filled before
	/// OnPreLoadRes runs.
	/// </summary>
	public AuraRelNew(int nTag, FightEvent.FightEventData fd)
		: base(fd)
	{
        this.SetTagCode(nTag);
        // This is the FightEventData overload; any other event type leaves all four lists empty,
        // so later loops do nothing and PlaySkillEffect goes straight to the end effect.
        this.AddData(fd);
	}

    #region 预加载资源
    /// <summary>
    /// 在其父类的开始阶段开始加载
    /// </summary>
    public override void OnPreLoadRes()
    {
        // The panel must exist before the loops below read its blue and red role list counts; it
        // stays inactive until AttachLineupPanel.
        CreateLineupPanel();

        // Slots marked -1 or holding no EffectInfo need no trigger or aura particle, so only
        // active slots queue their triggerEffect and oneEffect.
        for (int i = 0; i < mBlueList.Count; i++)
        {
            if (mBlueList[i] == -1)
            {
                continue;
            }

            EffectInfo skill = mBlueSkillList[i];
            if (skill == null)
            {
                continue;
            }

            ResPreloader.PushPreloaderList(new ResCacheInfo(skill.triggerEffect, ResType.EmSrcouceRes, ResUse.EmFight_Aura));
            ResPreloader.PushPreloaderList(new ResCacheInfo(skill.oneEffect, ResType.EmSrcouceRes, ResUse.EmFight_Aura));
        }

        for (int i = 0; i < mRedList.Count; i++)
        {
            if (mRedList[i] == -1)
            {
                continue;
            }

            EffectInfo skill = mRedSkillList[i];
            if (skill == null)
            {
                continue;
            }

            ResPreloader.PushPreloaderList(new ResCacheInfo(skill.triggerEffect, ResType.EmSrcouceRes, ResUse.EmFight_Aura));
            ResPreloader.PushPreloaderList(new ResCacheInfo(skill.oneEffect, ResType.EmSrcouceRes, ResUse.EmFight_Aura));
        }

        // The end burst and the box effect are queued on every run, whether or not any slot is
        // active.
        ResPreloader.PushPreloaderList(new ResCacheInfo(sEndEffect, ResType.EmSrcouceRes, ResUse.EmFight_Aura));
        ResPreloader.PushPreloaderList(new ResCacheInfo(sBlockEffect, ResType.EmSrcouceRes, ResUse.EmFight_Aura));

        // Role prefabs are named by panel position: card i+7 sits at panel index Count-1-i, whose
        // prefab is AuraRelBlue(Count-i); with six roles, card 7 uses AuraRelBlue6 and card 12
        // uses AuraRelBlue1, matching CreateBlueRole.
        for (int i = 0; i < mLineupDisplay.mBlueRoleList.Count; i++)
        {
            string path = "Fight/AuraRel/AuraRelBlue" + (mLineupDisplay.mBlueRoleList.Count - i);
            // A slot without card data is skipped, so neither its prefab nor its card texture is
            // queued.
            NewCardInfo cardInfo = BattleManager.GetInst().GetCardData(i + 7);
            if (cardInfo == null)
            {
                continue;
            }

            ResPreloader.PushPreloaderList(new ResCacheInfo(path, ResType.EmSrcouceRes, ResUse.EmFight_Aura));
            // The card texture is requested by its numeric ID turned into a string.
            ResPreloader.PushPreloaderList(new ResCacheInfo(cardInfo.mZhengfaiconID + "", ResType.EmTextureById, ResUse.EmFight_Aura));
        }

        for (int i = 0; i < mLineupDisplay.mRedRoleList.Count; i++)
        {
            // Red slots map directly: panel index i holds card i+1 and prefab AuraRelRed(i+1).
            string path = "Fight/AuraRel/AuraRelRed" + (i + 1);
            NewCardInfo cardInfo = BattleManager.GetInst().GetCardData(i + 1);
            if (cardInfo == null)
            {
                continue;
            }

            ResPreloader.PushPreloaderList(new ResCacheInfo(path, ResType.EmSrcouceRes, ResUse.EmFight_Aura));
            ResPreloader.PushPreloaderList(new ResCacheInfo(cardInfo.mZhengfaiconID + "", ResType.EmTextureById, ResUse.EmFight_Aura));
        }

        // Loading is asynchronous; the role nodes are filled only in OnPreLoadFinish, once the
        // queued resources are ready.
        ResPreloader.PreloadRes("AuraRelNew", OnPreLoadFinish, true);
    }

    /// <summary>
    /// Runs after preloading so that CreateLineupDisplay can instantiate role prefabs from the
    /// cache.
    /// </summary>
    private void OnPreLoadFinish()
    {
        CreateLineupDisplay();
    }
    #endregion

    #region 创建灵犀相通组件
    // 测试灵犀相通组件的数据
    private void CreateTestData()
    {
        // Marks red slots 1, 3 and 4 with fixed skill IDs; it only works after AddData has sized
        // the lists to six entries.
        AddRedData(1, 2000011);
        AddRedData(3, 2000021);
        AddRedData(4, 2000031);
    }

    // 添加数据对象
    private void AddData(FightEvent.FightEventData fd)
    {
        // Only a FightEventHaloActived carries role and skill arrays; for any other event the
        // method returns with the lists empty.
        if (!(fd is FightEvent.FightEventHaloActived))
        {
            return;
        }

        FightEvent.FightEventHaloActived haloData = (FightEvent.FightEventHaloActived)fd;
        // Every slot starts as -1 with a null skill, so the index writes in AddRedData and
        // AddBlueData stay in range and unlisted slots stay inactive.
        for (int i = 0; i < 6; i++)
        {
            mRedList.Add(-1);
            mBlueList.Add(-1);

            mRedSkillList.Add(null);
            mBlueSkillList.Add(null);
        }

        // The first nHaloNumber entries of mRoleList and mSkillList are read as pairs; a role
        // listed twice keeps the skill of its last entry.
        for (int i = 0; i < haloData.nHaloNumber; i++)
        {
            AddData(haloData.mRoleList[i], haloData.mSkillList[i]);
        }
    }

    // 增加角色触光环的数据
    private void AddData(int nIndex, int nSkillId)
    {
        // Role numbers 6 and below belong to red, higher ones to blue; role 3 goes to red slot
        // index 2 and role 9 to blue slot index 2.
        if (nIndex <= 6)
        {
            AddRedData(nIndex, nSkillId);
        }
        else
        {
            AddBlueData(nIndex, nSkillId);
        }
    }

    /// <summary>
    /// 添加红色部分的数据，nIndex从1开始计数
    /// </summary>
    private void AddRedData(int nIndex, int nSkillId)
    {
        // The 1-based role number becomes a 0-based slot index; an nIndex below 1 makes the List
        // indexer throw.
        mRedList[nIndex - 1] = 1;
        // The lookup result is stored as returned; a null EffectInfo still leaves the slot marked
        // 1, and the per-slot loops then skip it by its null skill.
        EffectInfo effectInfo = NewSkillManager.GetInst().GetEffectInfo(nSkillId);
        mRedSkillList[nIndex - 1] = effectInfo;
    }

    /// <summary>
    /// 添加蓝色部分的数据，nIndex从1开始计数
    /// </summary>
    private void AddBlueData(int nIndex, int nSkillId)
    {
        // Blue roles 7 to 12 become indices 0 to 5; a role number above 12 falls outside the six
        // entries and makes the List indexer throw.
        mBlueList[nIndex - 7] = 1;
        EffectInfo effectInfo = NewSkillManager.GetInst().GetEffectInfo(nSkillId);
        mBlueSkillList[nIndex - 7] = effectInfo;
    }

    // 创建阵型
    private void CreateLineupDisplay()
    {
        CreateBlueRole();
        CreateRedRole();
    }

    /// <summary>
    /// Instantiates the lineup prefab from the resource cache and keeps it inactive; the prefab
    /// must carry a UILineupDisplay, which every later step reaches through mLineupDisplay.
    /// </summary>
    protected void CreateLineupPanel()
    {
        GameObject obj = (GameObject)GameObject.Instantiate(ResourceManager.GetIns().LoadCacheRes("NewUIPrefab/kaizhan/LineupDisplay", ResUse.EmFight_Aura, ResType.EmSrcouceRes));
        obj.SetActive(false);
        mLineupDisplay = obj.GetComponent<UILineupDisplay>();
    }

    protected void CreateBlueRole()
    {
        if (null == mLineupDisplay)
        {
            return;
        }

        // index walks panel slots forward while i walks blue cards backward, so with six roles
        // panel slot 0 shows card 12 and panel slot 5 shows card 7.
        int index = 0;
        for (int i = mLineupDisplay.mBlueRoleList.Count - 1; index < mLineupDisplay.mBlueRoleList.Count; index++, i--)
        {
            GameObject roleNode = mLineupDisplay.getBlueRole(index);
            if (roleNode == null)
            {
                continue;
            }

            NewCardInfo cardInfo = BattleManager.GetInst().GetCardData(7 + i);
            if (cardInfo == null)
            {
                continue;
            }

            // A role node that already has a UIAuraRelRole child is reused; otherwise that
            // position's prefab is instantiated under it.
            UIAuraRelRole roleContainer = roleNode.GetComponentInChildren<UIAuraRelRole>();
            if (roleContainer == null)
            {
                GameObject obj = (GameObject)GameObject.Instantiate(ResourceManager.GetIns().LoadCacheRes("Fight/AuraRel/AuraRelBlue" + (index + 1), ResUse.EmFight_Aura, ResType.EmSrcouceRes));
                if (obj == null)
                {
                    continue;
                }

                // Setting parent keeps world values, so local position and scale are reset to sit
                // the role exactly on its node.
                obj.transform.parent = roleNode.transform;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = new Vector3(1, 1, 1);
                obj.SetActive(true);

                roleContainer = obj.GetComponent<UIAuraRelRole>();
            }

            // The instantiated prefab may itself lack a UIAuraRelRole, in which case the slot is
            // left unfilled.
            if (roleContainer == null)
            {
                continue;
            }

            // Blue roles pass false and red roles pass true as the last setRoleImage argument, and
            // the panel index is passed, not the card number.
            roleContainer.setRoleImage(cardInfo.mZhengfaiconID, index, false);
            // Name, country and profession are read by blue card index i, the same card whose
            // image was just set.
            string szName = BattleManager.GetInst().GetCurrentBattle().GetCardNames(BattleQueueInfo.BattleQueueInfoType.BQIT_Blue, i);
            roleContainer.setName(szName);

            int nCountryIndex = BattleManager.GetInst().GetCurrentBattle().GetCardCountryIndex(BattleQueueInfo.BattleQueueInfoType.BQIT_Blue, i);
            int nProfessionIndex = BattleManager.GetInst().GetCurrentBattle().GetCardProfessionIndex(BattleQueueInfo.BattleQueueInfoType.BQIT_Blue, i);

            roleContainer.setCountyAndBingZhong(nCountryIndex, nProfessionIndex);
        }
    }

    /// <summary>
    /// Works like CreateBlueRole without the reversal: panel slot i, card i+1 and red queue index i
    /// all line up.
    /// </summary>
    protected void CreateRedRole()
    {
        if (null == mLineupDisplay)
        {
            return;
        }

        for (int i = 0; i < mLineupDisplay.mRedRoleList.Count; i++)
        {
            GameObject roleNode = mLineupDisplay.getRedRole(i);
            if (roleNode == null)
            {
                continue;
            }

            NewCardInfo cardInfo = BattleManager.GetInst().GetCardData(i + 1);
            if (cardInfo == null)
            {
                continue;
            }

            UIAuraRelRole roleContainer = roleNode.GetComponentInChildren<UIAuraRelRole>();
            if (roleContainer == null)
            {
                GameObject obj = (GameObject)GameObject.Instantiate(ResourceManager.GetIns().LoadCacheRes("Fight/AuraRel/AuraRelRed" + (i + 1), ResUse.EmFight_Aura, ResType.EmSrcouceRes));
                if (obj == null)
                {
                    continue;
                }

                obj.transform.parent = roleNode.transform;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = new Vector3(1, 1, 1);
                obj.SetActive(true);

                roleContainer = obj.GetComponent<UIAuraRelRole>();
            }

            if (roleContainer == null)
            {
                continue;
            }

            roleContainer.setRoleImage(cardInfo.mZhengfaiconID, i, true);
            string szName = BattleManager.GetInst().GetCurrentBattle().GetCardNames(BattleQueueInfo.BattleQueueInfoType.BQIT_Red, i);
            roleContainer.setName(szName);

            int nCountryIndex = BattleManager.GetInst().GetCurrentBattle().GetCardCountryIndex(BattleQueueInfo.BattleQueueInfoType.BQIT_Red, i);
            int nProfessionIndex = BattleManager.GetInst().GetCurrentBattle().GetCardProfessionIndex(BattleQueueInfo.BattleQueueInfoType.BQIT_Red, i);

            roleContainer.setCountyAndBingZhong(nCountryIndex, nProfessionIndex);
        }
    }

    /// <summary>
    /// 把阵型容器挂到Root
    /// </summary>
    protected void AttachLineupPanel()
    {
        // The panel is attached under the fight form, and its scale and position are reset because
        // reparenting keeps world values.
        mLineupDisplay.gameObject.transform.parent = FightManager.GetInst().GetFightForm().transform;
        mLineupDisplay.gameObject.transform.localScale = new Vector3(1, 1, 1);
        mLineupDisplay.gameObject.transform.localPosition = Vector3.zero;
        mLineupDisplay.gameObject.SetActive(true);
        AudioPlayer.GetIns().PlayEffectSound("Media/Music/CardEnter4");

        // In boss battles the blue side is hidden, but the image ID of blue card 0 is still passed
        // to ShowBlue.
        bool bShowBlue = BattleManager.GetInst().GetBattleReason() != BattleReason.Battle_ForBoss;
        mLineupDisplay.ShowBlue(bShowBlue, BattleManager.GetInst().GetCurrentBattle().GetCardImageID(BattleQueueInfo.BattleQueueInfoType.BQIT_Blue, 0));
    }

    protected void DetachLineupPanel()
    {
        // Unity's object check is false once the object is destroyed, and the field is nulled, so
        // repeated calls from HidePanel, OnEffectDone and ClearRes do nothing after the first.
        if (mLineupDisplay && mLineupDisplay.gameObject)
        {
            GameObject.Destroy(mLineupDisplay.gameObject);
            mLineupDisplay = null;
        }
    }
    #endregion

    #region 设置组件开始方法
    public override void CreateComponent()
    {
        // The component type is set before the base call.
        mComponentType = ComponentType.CT_AuraRel;

        base.CreateComponent();
        
        // Reset to -1 so that the first OnPlayTriggerDone moves the cursor to slot 0.
        nPlayIndex = -1;

        // 等待开始时间
        Dictionary<byte, object> tempData = new Dictionary<byte, object>();
        tempData[2] = 0.15f;
		// The sequence starts only when this FET_Wait effect, queued with 0.15f under key 2,
		// reports done to OnWaitEnd.
		FightEffectBase mWaitObj = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, FightManager.GetInst().GetFightForm().GetEffectNode(), tempData);
        mWaitObj.EvnFightEffectDone += OnWaitEnd;
    }

    protected void OnWaitEnd(int hashCode)
    {
        // The panel is attached first, because PlayBlockEffect reads its block effect lists
        // immediately and the later stages use its role nodes.
        AttachLineupPanel();

        StartPlayEffect();

        PlayBlockEffect();
    }

    /// <summary>
    /// 设置开始
    /// </summary>
    public override void ActiveComponent()
    {
        // Starting the component runs CreateComponent through Init, which resets nPlayIndex.
        Init();
    }

    public override void Init()
    {
        CreateComponent();
    }
    #endregion

    #region 设置结束方法
    /// <summary>
    /// 审核结果
    /// </summary>
    private void CheckResult()
    {
        // Resources are cleared before ComponentDone is called with mHashCode.
        ClearRes();
        ComponentDone(mHashCode);
    }

    /// <summary>
    /// 清理资源
    /// </summary>
    private void ClearRes()
    {
        if (mLineupDisplay != null)
        {
            DetachLineupPanel();
        }
        // Releases every cached resource tagged EmFight_Aura, which is the tag used for all the
        // effects, prefabs and textures this sequence loads.
        ResourceManager.GetIns().DestroyCacheRes(ResUse.EmFight_Aura, false);
    }

    /// <summary>
    /// 预清空资源
    /// </summary>
    public override void OnClearRes()
    {
        // An early clear removes the panel and the aura resources in the same way as CheckResult
        // does.
        ClearRes();
    }
    #endregion

    /// <summary>
    /// 开始播放特效
    /// </summary>
    protected void StartPlayEffect()
    {
        // 等待开始时间
        Dictionary<byte, object> tempData = new Dictionary<byte, object>();
        // A 1.25f wait keeps the panel on screen before the skill stage; PlaySkillEffect runs when
        // it reports done.
        tempData[2] = 1.25f;
        FightEffectBase mWaitObj = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, FightManager.GetInst().GetFightForm().GetEffectNode(), tempData);
        mWaitObj.EvnFightEffectDone += PlaySkillEffect;
    }

    protected void PlaySkillEffect(int hashCode)
    {
        // If neither team has a slot marked 1, the trigger and aura stages are skipped and the end
        // effect follows after fNoAuraRelWaitTime, 0.5.
        if (!IsBlueHasEffect() && !IsRedHasEffect())
        {
            PlayEndEffect(fNoAuraRelWaitTime);
        }
        else
        {
            // Triggers start now while a 0.17f wait schedules the card pulse in CardScaleToBig, so
            // the two overlap.
            PlayTriggerEffect();

            //播放卡牌变大的效果
            Dictionary<byte, object> tempData = new Dictionary<byte, object>();
            tempData[2] = 0.17f;
            FightEffectBase mWaitObj = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, FightManager.GetInst().GetFightForm().GetEffectNode(), tempData);
            mWaitObj.EvnFightEffectDone += CardScaleToBig;
        }
    }

    #region 触发阶段
    /// <summary>
    /// Exactly one effect's done event drives the next stage: the last blue trigger if any, else
    /// the last red one; if neither team created an effect, the next stage starts at once through
    /// OnPlayTriggerDone(0).
    /// </summary>
    protected void PlayTriggerEffect()
    {
        FightEffectBase mEffectBase = null;

        mEffectBase = PlayBlueTriggerEffect();
        if (mEffectBase != null)
        {
            mEffectBase.EvnFightEffectDone += OnPlayTriggerDone;
            // Red triggers still play here, but they are not subscribed, so the chain advances
            // once per stage.
            PlayRedTriggerEffect();
        }
        else
        {
            mEffectBase = PlayRedTriggerEffect();
            if (mEffectBase != null)
            {
                mEffectBase.EvnFightEffectDone += OnPlayTriggerDone;
            }
            else
            {
                OnPlayTriggerDone(0);
            }
        }
    }

    private FightEffectBase PlayBlueTriggerEffect()
    {
        FightEffectBase mEffectBase = null;
        if (null == mLineupDisplay)
        {
            return mEffectBase;
        }

        int index = 0;
        // index selects the skill slot and i the panel node in reverse, mirroring CreateBlueRole,
        // so slot index k lands on the node that holds card 7+k.
        for (int i = mLineupDisplay.mBlueRoleList.Count - 1; index < mBlueList.Count; index++, i--)
        {
            GameObject roleNode = mLineupDisplay.getBlueRole(i);
            UIAuraRelRole roleContainer = roleNode.GetComponentInChildren<UIAuraRelRole>();
            if (roleContainer == null)
            {
                continue;
            }
            EffectInfo skillEffect = mBlueSkillList[index];
            if (skillEffect == null)
            {
                continue;
            }

            Dictionary<byte, object> param = new Dictionary<byte, object>();
            // The effect name, the role's effect position, triggerTime, the EffectInfo, a true
            // flag and the aura resource tag go under fixed keys; PlayRedTriggerEffect and
            // PlayAuraEffect use the same layout.
            param[3] = skillEffect.triggerEffect;
            param[2] = roleContainer.getEffectPos();
            param[4] = skillEffect.triggerTime;
            param[14] = roleContainer.getEffectPos();
            param[15] = skillEffect;
            param[17] = true;
            param[18] = ResUse.EmFight_Aura;
            // When several slots play, the one created last is returned, so its done event stands
            // for the whole stage.
            FightEffectBase tempEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Particle, roleContainer.getEffectPos(), param);
            if (tempEffect != null)
            {
                mEffectBase = tempEffect;
            }

            ((ParticleEffect)mEffectBase).EvnParticleEffectLoad += OnTriggerEffectStart;
        }

        return mEffectBase;
    }

    private FightEffectBase PlayRedTriggerEffect()
    {
        FightEffectBase mEffectBase = null;
        for (int index = 0; index < mRedList.Count; index++)
        {
            // Red slots marked -1 are skipped before the panel is touched; the red panel index
            // equals the slot index.
            if (mRedList[index] == -1)
            {
                continue;
            }

            GameObject roleNode = mLineupDisplay.getRedRole(index);
            UIAuraRelRole roleContainer = roleNode.GetComponentInChildren<UIAuraRelRole>();
            if (roleContainer == null)
            {
                continue;
            }
            EffectInfo skillEffect = mRedSkillList[index];
            if (skillEffect == null)
            {
                continue;
            }

            Dictionary<byte, object> param = new Dictionary<byte, object>();
            param[3] = skillEffect.triggerEffect;
            param[2] = roleContainer.getEffectPos();
            param[4] = skillEffect.triggerTime;
            param[14] = roleContainer.getEffectPos();
            param[15] = skillEffect;
            param[17] = true;
            param[18] = ResUse.EmFight_Aura;

            FightEffectBase tempEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Particle, roleContainer.getEffectPos(), param);
            if (tempEffect != null)
            {
                mEffectBase = tempEffect;
            }
            ((ParticleEffect)mEffectBase).EvnParticleEffectLoad += OnTriggerEffectStart;
        }

        return mEffectBase;
    }

    /// <summary>
    /// Runs when a trigger particle has loaded and expects loadParam2 to hold the EffectInfo. It
    /// looks up the image pair by skillNameImg and shows both images on the particle's
    /// UIEffectName, each prefixed with GetImageInfoPath.
    /// </summary>
    protected void OnTriggerEffectStart(GameObject mParticle, object loadParam1, object loadParam2)
    {
        EffectInfo mEffectInfo = (EffectInfo)loadParam2;

        GameObject particle = mParticle;
        if (particle != null)
        {
            ImageInfoData mInfo = NewSkillManager.GetInst().GetImageInfo(mEffectInfo.skillNameImg);
            if (mInfo != null)
            {
                UIEffectName mUIEffectName = particle.GetComponent<UIEffectName>();
                if (mUIEffectName != null)
                {
                    mUIEffectName.setName1Image(NewSkillManager.GetInst().GetImageInfoPath() + mInfo.image1);
                    mUIEffectName.setName2Image(NewSkillManager.GetInst().GetImageInfoPath() + mInfo.image2);
                }
            }
        }
    }

    // 卡牌变大的效果
    protected void CardScaleToBig(int hashCod)
    {
        // Both teams pulse together, and each pulsing card schedules its own mask removal.
        PlayBlueCardScale();
        PlayRedCardScale();
    }

    protected void PlayBlueCardScale()
    {
        if (mLineupDisplay == null)
        {
            return;
        }

        int index = 0;
        // The slot index and the reversed panel index i pair up as in PlayBlueTriggerEffect.
        for (int i = mLineupDisplay.mBlueRoleList.Count - 1; index < mBlueList.Count; index++, i--)
        {
            // Only slots marked 1 pulse.
            if (mBlueList[index] == -1)
            {
                continue;
            }

            GameObject roleNode = mLineupDisplay.getBlueRole(i);
            UIAuraRelRole roleContainer = roleNode.GetComponentInChildren<UIAuraRelRole>();
            if (roleContainer == null)
            {
                continue;
            }

            PlayCardScale(roleContainer);
        }
    }

    protected void PlayRedCardScale()
    {
        if (mLineupDisplay == null)
        {
            return;
        }

        for (int index = 0; index < mRedList.Count; index++)
        {
            if (mRedList[index] == -1)
            {
                continue;
            }

            GameObject roleNode = mLineupDisplay.getRedRole(index);
            UIAuraRelRole roleContainer = roleNode.GetComponentInChildren<UIAuraRelRole>();
            if (roleContainer == null)
            {
                continue;
            }

            PlayCardScale(roleContainer);
        }
    }

    /// <summary>
    /// 卡牌缩放并显示白色遮罩
    /// </summary>
    protected void PlayCardScale(UIAuraRelRole mRole)
    {
        // A null role, which GetComponentInChildren can return, is ignored.
        if (mRole == null)
        {
            return;
        }

        Dictionary<byte, object> tempData = new Dictionary<byte, object>();
        // The FET_Scale effect on the role gets the enlarged size 1.1 and the normal size 1 as
        // vectors, with fCardEffectTime, 0.3, under another key.
        tempData[2] = new Vector3(fCardScaleSize, fCardScaleSize, fCardScaleSize);
        tempData[3] = new Vector3(1, 1, 1);
        tempData[5] = 1;
        tempData[6] = fCardEffectTime;
        FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Scale, mRole.gameObject, tempData);
        // The white mask shows at once and is hidden by OnAlphaDone after fAuraRelWaitTime, 0.2.
        mRole.mWhiteMask.SetActive(true);

        Dictionary<byte, object> param = new Dictionary<byte, object>();
        param[2] = fAuraRelWaitTime;

        FightEffectBase mWaitObj = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, FightManager.GetInst().GetFightForm().GetEffectNode(), param);
        // Each pulsing card queues its own wait; because OnAlphaDone clears the masks of all
        // roles, the first wait to finish hides every mask and the others repeat it.
        mWaitObj.EvnFightEffectDone += OnAlphaDone;
    }

    protected void OnAlphaDone(int hashCode)
    {
        if (mLineupDisplay == null)
        {
            return;
        }

        // Masks are hidden on every red and blue role, not only on those that pulsed.
        for (int i = 0; i < mLineupDisplay.mRedRoleList.Count; i++)
        {
            GameObject roleNode = mLineupDisplay.getRedRole(i);
            UIAuraRelRole roleContainer = roleNode.GetComponentInChildren<UIAuraRelRole>();
            if (roleContainer == null)
            {
                continue;
            }

            roleContainer.mWhiteMask.SetActive(false);
        }

        int index = 0;
        for (int i = mLineupDisplay.mBlueRoleList.Count - 1; index < mLineupDisplay.mBlueRoleList.Count; index++, i--)
        {
            GameObject roleNode = mLineupDisplay.getBlueRole(i);
            UIAuraRelRole roleContainer = roleNode.GetComponentInChildren<UIAuraRelRole>();
            if (roleContainer == null)
            {
                continue;
            }

            roleContainer.mWhiteMask.SetActive(false);
        }
    }

    /// <summary>
    /// Shared step for the trigger stage and for each aura round: the cursor moves one slot and the
    /// next round starts.
    /// </summary>
    protected void OnPlayTriggerDone(int hashCode)
    {
        nPlayIndex++;

        // The field value is passed on; the light methods use this argument while the aura effect
        // methods read the field, and both hold the same number here.
        PlayAuraEffect(nPlayIndex);
    }
    #endregion

    #region 播放大招阶段
    protected void PlayAuraEffect(int nPlayIndex)
    {
        // Rounds run for every index from 0 to 5, empty ones included; index 6 ends the sequence
        // after fAuraRelWaitTime, 0.2.
        if (nPlayIndex >= 6)
        {
            PlayEndEffect(fAuraRelWaitTime);
        }
        else
        {
            PlayBlueAuraLight(nPlayIndex);
            PlayRedAuraLight(nPlayIndex);

            // The aura particles follow after a short wait, while the light sweeps have already
            // begun.
            PlayAuraRelEffect();
        }
    }

    protected void PlayBlueAuraLight(int nPlayIndex)
    {
        // A blue light only sweeps for a slot that has a skill.
        if (nPlayIndex < 0 || nPlayIndex >= mBlueSkillList.Count || mBlueSkillList[nPlayIndex] == null)
        {
            return;
        }

        Vector3 vDefaultPos = mLineupDisplay.getBlueEffectPos().transform.localPosition;
        // The boss check here reads fightType from the battle message, while other methods use
        // GetBattleReason.
        BattleReason mBattleReason = (BattleReason)BattleManager.GetInst().GetBattleMsg().fightType;

        bool bShowBlue = mBattleReason != BattleReason.Battle_ForBoss;
        // In boss battles the blue light object is turned off and no sound plays, but the line
        // path effect is still queued.
        mLineupDisplay.getBlueEffectPos().SetActive(bShowBlue);
        if (bShowBlue)
        {
            AudioPlayer.GetIns().PlayEffectSound("Media/Music/Fight_LightBUFF");
        }
        Dictionary<byte, object> param = new Dictionary<byte, object>();
        // The light moves along y from fBlueMoveStart, -269, to fBlueMoveEnd, 670, keeping its
        // resting x and z.
        param[2] = new Vector3(vDefaultPos.x, fBlueMoveStart, vDefaultPos.z);
        param[3] = new Vector3(vDefaultPos.x, fBlueMoveEnd, vDefaultPos.z);
        param[7] = true;
        param[8] = 0.25f;
        FightEffectBase mEffectBase = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_LinePath, mLineupDisplay.getBlueEffectPos(), param);
        // When the blue sweep finishes, OnAuraLightDone hides the light objects of both teams.
        mEffectBase.EvnFightEffectDone += OnAuraLightDone;
    }

    /// <summary>
    /// 隐藏两个阵营的光效
    /// </summary>
    protected void OnAuraLightDone(int hashCode)
    {
        mLineupDisplay.getRedEffectPos().SetActive(false);
        mLineupDisplay.getBlueEffectPos().SetActive(false);
    }

    protected void PlayRedAuraLight(int nPlayIndex)
    {
        if (nPlayIndex < 0 || nPlayIndex >= mRedSkillList.Count || mRedSkillList[nPlayIndex] == null)
        {
            return;
        }

        Vector3 vDefaultPos = mLineupDisplay.getRedEffectPos().transform.localPosition;
        // The red light always shows, whether or not this is a boss battle.
        mLineupDisplay.getRedEffectPos().SetActive(true);
        AudioPlayer.GetIns().PlayEffectSound("Media/Music/Fight_LightBUFF");

        // Any TweenPosition left from an earlier round is destroyed before a new one is added, so
        // each round starts a fresh tween from fRedMoveStart, -710, to fRedMoveEnd, 170.
        if (mLineupDisplay.getRedEffectPos().GetComponent<TweenPosition>() != null)
        {
            GameObject.Destroy(mLineupDisplay.getRedEffectPos().GetComponent<TweenPosition>());
        }
        TweenPosition tempPosition = mLineupDisplay.getRedEffectPos().AddComponent<TweenPosition>();
        tempPosition.from = new Vector3(vDefaultPos.x, fRedMoveStart, vDefaultPos.z);
        tempPosition.to = new Vector3(vDefaultPos.x, fRedMoveEnd, vDefaultPos.z);
        tempPosition.duration = 0.25f;
        // The finish callback is named by string for the tween to look up.
        tempPosition.callWhenFinished = "OnAuraLightDone";
    }

    private void OnDebug()
    {
        // Pauses the editor through Debug.Break when the cursor is at the last slot, 5.
        if (nPlayIndex == 5)
        {
            Debug.Break();
        }
    }

    /// <summary>
    /// 等待后开始播放本轮光环特效
    /// </summary>
    protected void PlayAuraRelEffect()
    {
        Dictionary<byte, object> param = new Dictionary<byte, object>();
        param[2] = 0.17f;
        FightEffectBase mEffectBase = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, FightManager.GetInst().GetFightForm().GetEffectNode(), param);
        // StartPlayAuraEffect runs after this 0.17f wait.
        mEffectBase.EvnFightEffectDone += StartPlayAuraEffect;
    }

    /// <summary>
    /// Follows the single-callback rule of PlayTriggerEffect, and every done event returns to
    /// OnPlayTriggerDone, so each round leads to the next; a round where neither team has a skill
    /// advances at once.
    /// </summary>
    protected void StartPlayAuraEffect(int hashCode)
    {
        FightEffectBase mEffectBase = null;

        mEffectBase = PlayBlueAuraEffect();
        if (mEffectBase != null)
        {
            mEffectBase.EvnFightEffectDone += OnPlayTriggerDone;
            PlayRedAuraEffect();
        }
        else
        {
            mEffectBase = PlayRedAuraEffect();
            if (mEffectBase != null)
            {
                mEffectBase.EvnFightEffectDone += OnPlayTriggerDone;
            }
            else
            {
                OnPlayTriggerDone(0);
            }
        }
    }

    protected FightEffectBase PlayBlueAuraEffect()
    {
        if (nPlayIndex < 0 || nPlayIndex >= mBlueList.Count)
        {
            return null;
        }

        EffectInfo skillEffect = mBlueSkillList[nPlayIndex];
        if (skillEffect == null)
        {
            return null;
        }

        FightEffectBase mEffectBase = null;

        // Skills with IDs 2000111 to 2000113 play one particle for the whole blue side on the
        // upper effect node instead of one per role.
        if (skillEffect.skillID >= 2000111 && skillEffect.skillID <= 2000113)
        {
            mEffectBase = PlaySpcialEffect(FightManager.GetInst().GetFightForm().GetEffectNodeUp(), skillEffect.oneEffect, Vector3.zero);
            AudioPlayer.GetIns().PlayEffectSound("Media/Music/Fight_LightBUFF");
        }
        else
        {
            int index = 0;
            for (int i = mLineupDisplay.mBlueRoleList.Count - 1; index < mLineupDisplay.mBlueRoleList.Count; index++, i--)
            {
                GameObject roleNode = mLineupDisplay.getBlueRole(i);
                UIAuraRelRole roleContainer = roleNode.GetComponentInChildren<UIAuraRelRole>();
                if (roleContainer == null)
                {
                    continue;
                }

                // A skill that is not bAllRole plays only on the pair of roles that share its slot
                // pair: for nPlayIndex 3, 3 / 2 = 1, so panel positions with index 2 and 3 play.
                if (skillEffect.bAllRole == false)
                {
                    if (nPlayIndex / 2 != index / 2)
                    {
                        continue;
                    }
                }
                // Each play overwrites mEffectBase, so the last role's particle is the one
                // returned.
                mEffectBase = PlayAuraEffect(roleContainer.getEffectPos(), skillEffect);
                AudioPlayer.GetIns().PlayEffectSound("Media/Music/Fight_LightUP");
            }
        }

        return mEffectBase;
    }

    protected FightEffectBase PlayRedAuraEffect()
    {
        if (nPlayIndex < 0 || nPlayIndex >= mRedSkillList.Count)
        {
            return null;
        }

        EffectInfo skillEffect = mRedSkillList[nPlayIndex];
        if (skillEffect == null)
        {
            return null;
        }

        FightEffectBase mEffectBase = null;
        if (skillEffect.skillID >= 2000111 && skillEffect.skillID <= 2000113)
        {
            // For red, the team-wide particle goes to the lower effect node.
            mEffectBase = PlaySpcialEffect(FightManager.GetInst().GetFightForm().GetEffectNodeDown(), skillEffect.oneEffect, Vector3.zero);
            AudioPlayer.GetIns().PlayEffectSound("Media/Music/Fight_LightBUFF");
        }
        else
        {
            // The red panel index equals the slot index, so the pairing uses the same numbers
            // directly.
            for (int index = 0; index < mLineupDisplay.mRedRoleList.Count; index++)
            {
                GameObject roleNode = mLineupDisplay.getRedRole(index);
                UIAuraRelRole roleContainer = roleNode.GetComponentInChildren<UIAuraRelRole>();
                if (roleContainer == null)
                {
                    continue;
                }
                if (skillEffect.bAllRole == false)
                {
                    if (nPlayIndex / 2 != index / 2)
                    {
                        continue;
                    }
                }

                mEffectBase = PlayAuraEffect(roleContainer.getEffectPos(), skillEffect);

                AudioPlayer.GetIns().PlayEffectSound("Media/Music/Fight_LightUP");
            }
        }

        return mEffectBase;
    }

    /// <summary>
    /// Builds the per-role aura particle from oneEffect and oneTime and subscribes OnEffectLoad to
    /// fill its name images once it has loaded.
    /// </summary>
    protected FightEffectBase PlayAuraEffect(GameObject mEffectPos, EffectInfo mEffectInfo)
    {
        Dictionary<byte, object> param = new Dictionary<byte, object>();
        param[3] = mEffectInfo.oneEffect;
        param[2] = mEffectPos;
        param[4] = mEffectInfo.oneTime;
        param[14] = mEffectPos;
        param[15] = mEffectInfo;
        param[17] = true;
        param[18] = ResUse.EmFight_Aura;

        FightEffectBase mEffectBase = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Particle, mEffectPos, param);
        ((ParticleEffect)mEffectBase).EvnParticleEffectLoad += OnEffectLoad;

        return mEffectBase;
    }

    /// <summary>
    /// The team-wide particle gets a fixed 2f where other particles pass a time from EffectInfo,
    /// plus an explicit position; no load handler is attached, so no name images are set.
    /// </summary>
    protected FightEffectBase PlaySpcialEffect(GameObject mEffectParent, string szEffectName, Vector3 effectPos)
    {
        Dictionary<byte, object> param = new Dictionary<byte, object>();
        param[3] = szEffectName;
        param[2] = mEffectParent;
        param[5] = effectPos;
        param[4] = 2f;
        param[17] = true;
        param[18] = ResUse.EmFight_Aura;

        FightEffectBase mEffectBase = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Particle, mEffectParent, param);

        return mEffectBase;
    }

    /// <summary>
    /// Works like OnTriggerEffectStart but looks up the image pair by oneWord; the lookup happens
    /// before the particle null check.
    /// </summary>
    protected void OnEffectLoad(GameObject mParticle, object loadParam1, object loadParam2)
    {
        EffectInfo mEffectInfo = (EffectInfo)loadParam2;
        ImageInfoData mUIEffectName = NewSkillManager.GetInst().GetImageInfo(mEffectInfo.oneWord);

        if (mUIEffectName != null)
        {
            GameObject node = (GameObject)loadParam1;
            GameObject particle = mParticle;
            if (particle != null)
            {
                UIEffectName mUICpt = particle.GetComponent<UIEffectName>();
                if (mUICpt != null)
                {
                    mUICpt.setName1Image(NewSkillManager.GetInst().GetImageInfoPath() + mUIEffectName.image1);
                    mUICpt.setName2Image(NewSkillManager.GetInst().GetImageInfoPath() + mUIEffectName.image2);
                }
            }
        }
    }

    /// <summary>
    /// 播放最终结束时的爆炸特效
    /// </summary>
    protected void PlayEndEffect(float fWaitTime)
    {
        // 等待开始时间
        Dictionary<byte, object> param = new Dictionary<byte, object>();
        // A wait of fWaitTime is queued first. The end particle and a 0.4f wait are created with
        // false as the last AddEffect argument and registered on that wait with RegisterEvent(3,
        // ...).
        param[2] = fWaitTime;
        FightEffectBase mEffectBase = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, FightManager.GetInst().GetFightForm().GetEffectNode(), param);

        Dictionary<byte, object> param1 = new Dictionary<byte, object>();
        param1[3] = sEndEffect;
        param1[2] = FightManager.GetInst().GetFightForm().GetEffectNode();
        param1[4] = 0.6f;
        param1[17] = true;
        param1[18] = ResUse.EmFight_Aura;
        FightEffectBase mParticle = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Particle, FightManager.GetInst().GetFightForm().GetEffectNode(), param1, false);

        // The particle's done event ends the component through OnEffectDone.
        mParticle.EvnFightEffectDone += OnPlayEndEffectDone;
        mEffectBase.RegisterEvent(3, mParticle.HashCode);

        // When the first wait ends, every card pulses in PanelSacelDone.
        mEffectBase.EvnFightEffectDone += PanelSacelDone;

        // The bomb sound is timed separately through HandleMgr with the same fWaitTime.
        HandleMgr.getInstance().WaitTimes(fWaitTime, PlayBombSound);

        Dictionary<byte, object> param2 = new Dictionary<byte, object>();
        param2[2] = 0.4f;
        FightEffectBase mWaitObj = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, FightManager.GetInst().GetFightForm().GetEffectNode(), param2, false);
        // HidePanel detaches the panel after its 0.4 wait; OnEffectDone later detaches again, and
        // DetachLineupPanel turns that into a no-op.
        mWaitObj.EvnFightEffectDone += HidePanel;
        mEffectBase.RegisterEvent(3, mWaitObj.HashCode);
    }

    private void PlayBombSound()
    {
        AudioPlayer.GetIns().PlayEffectSound("Media/Music/技能_连击1或2");
    }

    /// <summary>
    /// 先放大卡牌图像
    /// </summary>
    protected void PanelSacelDone(int hashCode)
    {
        bool bShowBlue = BattleManager.GetInst().GetBattleReason() != BattleReason.Battle_ForBoss;

        // All six panel positions of each team are pulsed directly by index, without checking
        // whether a slot had a skill.
        for (int i = 0, index = mLineupDisplay.mBlueRoleList.Count - 1; i < 6; i++, index--)
        {
            // Blue cards are not pulsed in boss battles.
            if (bShowBlue)
            {
                PlayCardScale(mLineupDisplay.getBlueRole(i).GetComponentInChildren<UIAuraRelRole>());
            }
            PlayCardScale(mLineupDisplay.getRedRole(i).GetComponentInChildren<UIAuraRelRole>());
        }
    }

    /// <summary>
    /// 隐藏阵型容器
    /// </summary>
    protected void HidePanel(int hashCode)
    {
        DetachLineupPanel();
    }

    protected void OnPlayEndEffectDone(int hashCode)
    {
        OnEffectDone();
    }

    /// <summary>
    /// 播放效果结束
    /// </summary>
    protected void OnEffectDone()
    {
        DetachLineupPanel();

        // The skip button is enabled again, the component reports done with its HashCode, and
        // Time.timeScale is set back to FightEffectSpeedScale.
        FightManager.GetInst().GetFightForm().GetFightSpeed().SetCanShowSkipBtn(true);
        ComponentDone(HashCode);

        Time.timeScale = FightEffectManager.GetInst().FightEffectSpeedScale;
    }
    #endregion

    /// <summary>
    /// 方框特效，Boss战时不播放蓝队的
    /// </summary>
    protected void PlayBlockEffect()
    {
        bool bShowBlue = BattleManager.GetInst().GetBattleReason() != BattleReason.Battle_ForBoss;
        if (bShowBlue)
        {
            PlayBlueBlockEffect();
        }

        // Red boxes always play.
        PlayRedBlockEffect();
    }

    protected void PlayBlueBlockEffect()
    {
        for (int index = 0; index < mLineupDisplay.mBlueBlockEffect.Count; index++)
        {
            PlayBlockEffect(index, mLineupDisplay.mBlueBlockEffect[index]);
        }
    }

    protected void PlayRedBlockEffect()
    {
        for (int index = 0; index < mLineupDisplay.mRedBlockEffect.Count; index++)
        {
            PlayBlockEffect(index, mLineupDisplay.mRedBlockEffect[index]);
        }
    }

    protected void PlayBlockEffect(int nIndex, GameObject mEffectPos)
    {
        Dictionary<byte, object> param = new Dictionary<byte, object>();
        // Each box waits 0.02 + 0.07 × index before its particle plays, so they appear one after
        // another: index 0 at 0.02, index 5 at 0.37.
        param[2] = 0.02f + nIndex * 0.07f;
        FightEffectBase mEffectBase = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, FightManager.GetInst().GetFightForm().GetEffectNode(), param);

        Dictionary<byte, object> param1 = new Dictionary<byte, object>();
        param1[3] = sBlockEffect;
        param1[2] = mEffectPos;
        param1[4] = 0.55f;
        param1[17] = true;
        param1[18] = ResUse.EmFight_Aura;

        FightEffectBase mParticle = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Particle, mEffectPos, param1, false);
        // The box particle is created with false and registered on its wait through
        // RegisterEvent(3, ...), the same pattern as in PlayEndEffect.
        mEffectBase.RegisterEvent(3, mParticle.HashCode);
    }

    /// <summary>
    /// Delegate type taking a target code and the current and maximum HP.
    /// </summary>
    public delegate void Delegate_RefreshHP(int targetCode, float currHP, float maxHP);

    /// <summary>
    /// Maps a blue role number to a reversed position: 7 gives 5 - 0 = 5 and 12 gives 5 - 5 = 0,
    /// while any number below 7 returns 0.
    /// </summary>
    private int BlueRolePosExchange(int nPos)
    {
        if (nPos < 7)
        {
            return 0;
        }
        int temp = 5 - (nPos - 6 - 1);

        return temp;
    }

    /// <summary>
    /// True as soon as any blue slot is marked 1; the stored skill itself is not checked.
    /// </summary>
    private bool IsBlueHasEffect()
    {
        bool bHasEffect = false;
        for (int i = 0; i < mBlueList.Count; i++)
        {
            if (mBlueList[i] == 1)
            {
                bHasEffect = true;
                break;
            }
        }

        return bHasEffect;
    }

    /// <summary>
    /// The red counterpart of IsBlueHasEffect.
    /// </summary>
    private bool IsRedHasEffect()
    {
        bool bHasEffect = false;
        for (int i = 0; i < mRedList.Count; i++)
        {
            if (mRedList[i] == 1)
            {
                bHasEffect = true;
                break;
            }
        }

        return bHasEffect;
    }
}
