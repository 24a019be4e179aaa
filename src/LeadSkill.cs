/*
 * Plays the LeadSkill cut-in for one FightEventCheifActived event. The constructor works out the
 * skill-name image paths. OnPreLoadRes queues the panel, the particle and the textures.
 * CreateComponent creates the panel, plays the voice line, swaps in the card portrait and name
 * texture, and starts a 0.15 second wait. When that wait ends, OnWaitEnd plays the panel animation
 * and WaitPlayEffect adds a second wait plus the skill particle; the particle's load event sets
 * the skill-name images and its done event finishes the component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Script.Common;
using Assets.Script.Controls;
using Assets.Script.Controls.NewUICode.Fight;
using Assets.Script.Effect.Fight.FightEvent;

/// <summary>
/// 统率技的播放
/// </summary>
public class LeadSkill : ComponentBase
{
    //缓冲的预制对象
    private GameObject mLeadSkillPanel;
    private bool bFriend;
    /// <summary>
    /// The triggering event, cast once in the constructor. It is assigned before the constructor's
    /// early return, so CreateComponent can still read nCardId and bIsSelf when no effect info
    /// exists.
    /// </summary>
    private Assets.Script.Effect.Fight.FightEvent.FightEventCheifActived mEvent;
    private string sRoleImg = "LeadSkill/9";
    private string sLeadSkillPanel = "Effect/TX_TongShuaiJi";
    /// <summary>
    /// Name-image paths for the two sides. changeLeadName also loads each path with "_no" appended
    /// as the alpha texture.
    /// </summary>
    public static string sTongShuaiName_Self = "image/Fight/LeadSkill/tongshuai_mingcheng1";
    public static string sTongShuaiName_Friend = "image/Fight/LeadSkill/tongshuai_mingcheng2";
    /// <summary>
    /// This is set three times: by bFriend in the constructor, then by the event's bIsSelf in
    /// OnPreLoadRes and in changeLeadName. The bIsSelf choice is the one that is preloaded and
    /// shown.
    /// </summary>
    private string sTongShuaiName = string.Empty;
    /// <summary>
    /// Full paths of the two skill-name images, built in the constructor. They stay empty when the
    /// effect info or image info is missing, and changeSkillName passes them on as they are.
    /// </summary>
    private string sSkillName1 = string.Empty;
    private string sSkillName2 = string.Empty;

    /// <summary>
    /// Particle prefab path. It is queued in OnPreLoadRes and played at EffectPos by
    /// WaitPlayEffect.
    /// </summary>
    private string sSkillParticle = "Effect/TX_JN_LeadSkill";
    public LeadSkill(int nTag, Assets.Script.Effect.Fight.FightEvent.FightEventData fd, String sRoleImg, bool bFriend)
        : base(fd)
    {
        SetTagCode(nTag);
        this.sRoleImg = sRoleImg;
        this.bFriend = bFriend;
        if (bFriend)
        {
            sTongShuaiName = sTongShuaiName_Friend;
        }
        else
        {
            sTongShuaiName = sTongShuaiName_Self;
        }

        // fd must be a FightEventCheifActived; for any other event type this explicit cast throws.
        mEvent = (FightEventCheifActived)(fd);
        EffectInfo effect = NewSkillManager.GetInst().GetEffectInfo(mEvent.nSkillId);
        // Missing effect info only logs and returns, which leaves both skill-name paths empty. The
        // rest of the cut-in still plays.
        if (effect == null)
        {
            UIDebug.Log("没有技能效果, 效果Id 为" + mEvent.nSkillId.ToString(), UIDebugLogType.Debug);
            return;
        }
        ImageInfoData imageInfo = NewSkillManager.GetInst().GetImageInfo(effect.skillNameImg);
        if (imageInfo != null)
        {
            // The path prefix and the image name are joined directly, with no separator added
            // here.
            sSkillName1 = NewSkillManager.GetInst().GetImageInfoPath() + imageInfo.image1;
            sSkillName2 = NewSkillManager.GetInst().GetImageInfoPath() + imageInfo.image2;
        }
    }

    public override void OnPreLoadRes()
    {
        // The queued entries are requested by PreloadRes at the end of this method.
        // CreateComponent later reads the panel through LoadCacheRes with the same path, type and
        // use.
        ResPreloader.PushPreloaderList(new ResCacheInfo(sSkillParticle, ResType.EmSrcouceRes, ResUse.EmFight_LeadSkill));

        FightEventCheifActived Event = (FightEventCheifActived)(eventData);

        NewCardInfo cardInfo = NewCardManager.GetInst().GetCard(Event.nCardId);
        // The card portrait and the name image are queued only when the card exists and has a
        // non-empty image name. Otherwise only the particle and the panel are queued.
        string cardrolestring = cardInfo != null ? OldResourcesManger.GetInst().GetImageName(cardInfo.mImageID) : null;
        if (cardInfo != null && cardrolestring != null && cardrolestring != string.Empty)
        {
            ResPreloader.PushPreloaderList(new ResCacheInfo(cardrolestring, ResType.EmTexture, ResUse.EmFight_LeadSkill));
            if (Event.bIsSelf)
            {
                sTongShuaiName = sTongShuaiName_Self;
            }
            else
            {
                sTongShuaiName = sTongShuaiName_Friend;
            }
            ResPreloader.PushPreloaderList(new ResCacheInfo(sTongShuaiName, ResType.EmTexture, ResUse.EmFight_LeadSkill));
        }

        ResPreloader.PushPreloaderList(new ResCacheInfo(sLeadSkillPanel, ResType.EmSrcouceRes, ResUse.EmFight_LeadSkill));
        ResPreloader.PreloadRes("LeadSkill");
    }

    /// <summary>
    /// 统率技的创建过程
    /// </summary>
    public override void CreateComponent()
    {
        // The component type is set before base.CreateComponent, so it is already assigned when
        // the base method runs.
        mComponentType = ComponentType.CT_LeadSkill;

        base.CreateComponent();

        NewCardInfo mNewCardInfo = null;
        AudioPlayer.SoundInfo soundInfo = null;
        // Stays empty when the card or its sound info is missing; PlayEffectSound is still called
        // with it.
        string mSoundPath = string.Empty;

        mNewCardInfo = NewCardManager.GetInst().GetCard(mEvent.nCardId);
        if (mNewCardInfo != null)
        {
            soundInfo = AudioPlayer.GetIns().GetSoundInfo(mNewCardInfo.m_nSoundId);
        }

        if (soundInfo != null)
        {
            if (mEvent.bIsSelf)
            {
                mSoundPath = "Media/Sound/HeroSound/" + soundInfo.chiefSelf;
            }
            else
            {
                mSoundPath = "Media/Sound/HeroSound/" + soundInfo.chiefFriend;
            }
        }
        AudioPlayer.GetIns().PlayEffectSound(mSoundPath);

        // The copy is parented under the fight form's group node, placed at z -100 and given unit
        // scale.
        mLeadSkillPanel = (GameObject)UnityEngine.Object.Instantiate(ResourceManager.GetIns().LoadCacheRes(sLeadSkillPanel, ResUse.EmFight_LeadSkill, ResType.EmSrcouceRes));
        mLeadSkillPanel.transform.parent = FightManager.GetInst().GetFightForm().GetGroupNode().transform;
        mLeadSkillPanel.transform.localPosition = new Vector3(0, 0, -100);
        mLeadSkillPanel.transform.localScale = Vector3.one;

        // A 0.15 second wait delays the panel animation; OnWaitEnd runs when it finishes.
        Dictionary<byte, object> dicWait = new Dictionary<byte, object>();
        dicWait[(byte)FightEffectParamPDF.paramWaitTime] = 0.15f;
        FightEffectBase waitEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, FightManager.GetInst().GetFightForm().GetEffectNode(), dicWait);
        waitEffect.EvnFightEffectDone += OnWaitEnd;

        // Both run right away, before the wait ends, so the portrait and name textures are already
        // swapped when OnWaitEnd activates the panel.
        changeCard();
        changeLeadName();
    }

    /// <summary>
    /// Second stage: starts TongShuaiJi_ani on the panel, makes the panel active, then hands over
    /// to WaitPlayEffect with 0.83 seconds. The hashCode argument is not used.
    /// </summary>
    protected void OnWaitEnd(int hashCode) 
    { 
        Dictionary<byte, object> dic = new Dictionary<byte, object>();
        dic[(byte)FightEffectParamPDF.paramRes] = "Fight/LeadSkill/TongShuaiJi_ani";
        dic[(byte)FightEffectParamPDF.paramFather] = mLeadSkillPanel;
        AnimationEffect aniModel = (AnimationEffect)FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Ani, mLeadSkillPanel, dic);

        mLeadSkillPanel.SetActive(true);

        WaitPlayEffect(0.83f);
    }

    /// <summary>
    /// 缓冲对象中的指挥官切换为当前的指挥官
    /// </summary>
    private void changeCard()
    {
        // Each missing piece returns early and leaves the prefab's own texture in place: the
        // child, its UITexture, the card, the image name or either texture.
        GameObject juese = UIHelper.GetChildByName(mLeadSkillPanel, "juese");
        if (juese == null)
        {
            return;
        }

        UITexture uitexture = juese.GetComponent<UITexture>();
        if (uitexture == null)
        {
            return;
        }

        FightEventCheifActived Event = (FightEventCheifActived)(eventData);

        NewCardInfo cardInfo = NewCardManager.GetInst().GetCard(Event.nCardId);
        if (cardInfo == null)
        {
            return;
        }

        string cardrolestring = OldResourcesManger.GetInst().GetImageName(cardInfo.mImageID);
        if (cardrolestring == null || cardrolestring.Length == 0)
        {
            return;
        }

        Texture mainTexture = UIHelper.LoadTextureByName(cardrolestring, ResUse.EmFight_LeadSkill);
        if (mainTexture == null)
        {
            return;
        }

        // For an image name N, the alpha texture is loaded as N plus "_no". Both textures must
        // load for the swap to happen.
        Texture alphaTexture = UIHelper.LoadTextureByName(cardrolestring + "_no", ResUse.EmFight_LeadSkill);
        if (alphaTexture == null)
        {
            return;
        }

        // Both textures go on a new Material copied from the current one, and that copy is then
        // assigned to this UITexture.
        Material newmaterial = new Material(uitexture.material);
        newmaterial.SetTexture("_MainTex", mainTexture);
        newmaterial.SetTexture("_AlphaTex" ,alphaTexture);
        uitexture.material = newmaterial;
    }

    private void changeLeadName()
    {
        GameObject leadname = UIHelper.GetChildByName(mLeadSkillPanel, "tongshuai_mingzi");
        if (leadname == null)
        {
            return;
        }

        UITexture uitexture = leadname.GetComponent<UITexture>();
        if (uitexture == null)
        {
            return;
        }
        
        // Picks the name image from bIsSelf, the same choice OnPreLoadRes queued.
        FightEventCheifActived Event = (FightEventCheifActived)(eventData);
        if (Event.bIsSelf)
        {
            sTongShuaiName = sTongShuaiName_Self;
        }
        else
        {
            sTongShuaiName = sTongShuaiName_Friend;
        }
        Texture mainTexture = UIHelper.LoadTextureByName(sTongShuaiName, ResUse.EmFight_LeadSkill);
        if (mainTexture == null)
        {
            return;
        }
        Texture alphaTexture = UIHelper.LoadTextureByName(sTongShuaiName + "_no", ResUse.EmFight_LeadSkill);
        if (alphaTexture == null)
        {
            return;
        }

        Material newmaterial = new Material(uitexture.material);
        newmaterial.SetTexture("_MainTex", mainTexture);
        newmaterial.SetTexture("_AlphaTex" ,alphaTexture);
        uitexture.material = newmaterial;
    }

    /// <summary>
    /// Activation goes through Init to CreateComponent, so activating is what builds and starts the
    /// cut-in.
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
    /// Ignores hashCode and reports this component's own HashCode.
    /// </summary>
    private void OnEffectDone(int hashCode)
    {
        ComponentDone(HashCode);
    }

    private void CheckResult() { }

    /// <summary>
    /// Final stage. Without an EffectPos child on the panel, the component finishes at once.
    /// Otherwise a wait of fWaitTime and the skill particle are both added at EffectPos and the
    /// particle is registered on the wait. The particle's load event fills in the skill names and
    /// its done event finishes the component.
    /// </summary>
    public void WaitPlayEffect(float fWaitTime)
    {
        GameObject effectPos = UIHelper.GetChildByName(mLeadSkillPanel, "EffectPos");
        if (effectPos == null)
        {
            OnEffectDone(0);
            return;
        }

        Dictionary<byte, object> dicWait = new Dictionary<byte, object>();
        dicWait[(byte)FightEffectParamPDF.paramWaitTime] = fWaitTime;
        FightEffectBase waitEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, effectPos, dicWait);

        Dictionary<byte, object> dic = new Dictionary<byte, object>();
        // The particle settings carry sSkillParticle, effectPos and 1.3f under raw byte keys.
        dic[3] = sSkillParticle;
        dic[2] = effectPos;
        dic[4] = 1.3f;
        FightEffectBase particleEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Particle, effectPos, dic, false, true);

        waitEffect.RegisterEvent(3, particleEffect.HashCode);
        particleEffect.EvnFightEffectDone += OnEffectDone;
        ((ParticleEffect)particleEffect).EvnParticleEffectLoad += changeSkillName;
    }

    /// <summary>
    /// Runs when the particle has loaded. A null object, or one without UIEffectName, is left as it
    /// is; loadParam1 and loadParam2 are not used.
    /// </summary>
    private void changeSkillName(GameObject mParticle ,System.Object loadParam1,System.Object loadParam2)
    {
        GameObject particle = mParticle;
        if (particle != null)
        {
            UIEffectName uieffectname = particle.GetComponent<UIEffectName>();
            if (uieffectname != null)
            {
                uieffectname.setName1Image(sSkillName1);
                uieffectname.setName2Image(sSkillName2);
            }
        }
    }

    /// <summary>
    /// Destroys the panel instance, then every cached resource under the EmFight_LeadSkill use.
    /// </summary>
    public override void OnClearRes()
    {
        GameObject.Destroy(mLeadSkillPanel);
        ResourceManager.GetIns().DestroyCacheRes(ResUse.EmFight_LeadSkill);
    }    
}
