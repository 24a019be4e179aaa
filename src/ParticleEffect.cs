/*
 * Spawns one particle prefab under ParticleParent, optionally swaps textures on up to two named
 * children, and ends by pausing, deleting or keeping the instance. SetParameters fills the
 * settings. Update runs only while Active. On the first active frame it raises
 * EvnParticleEffectStart. On each base-timer tick it then fires the trigger-time chain once,
 * creates the instance if it does not exist yet, and finally checks for the end. When the effect
 * ends, Active is cleared, FightEffectDone is called, and EE_ParticleDone is raised only when
 * mEffectTime is not positive.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleEffect : FightEffectBase
{
    public enum ParticleEffectParameters : byte
    {
        ParticleParent = 2,
        ParticleName = 3,
        ParticleTime = 4,
        ParticlePos = 5,
        ParticleScale = 6,
        ParticleTriggerTime = 7,
        ParticleChangeMatrial1 = 8,
        ParticleChangeTexture1 = 9,
        ParticleChangeMatrial2 = 10,
        ParticleChangeTexture2 = 11,
        ParticleEndDel = 12,
        ParticleEndPause = 13,
        ParticleLoadPar1 = 14,
        ParticleLoadPar2 = 15,
        ParticleHorRever = 16,
        ParticleUseCache = 17,
        ParticleCacheUseType = 18,
        Unknown
    }

    public enum EffectEvent
    {
        EE_ParticleDone = 3,
        EE_ParticleTriggerTime = 4,
        Unknown
    }

    GameObject mParticleParent = null;
    /// <summary>
    /// Deletion at the end is the default; mEndPause takes precedence over it when both are set.
    /// </summary>
    bool mEndDel = true;
    bool mEndPause = false;
    /// <summary>
    /// Both load parameters are only passed through to EvnParticleEffectLoad; nothing in this class
    /// reads them.
    /// </summary>
    object mLoadParam1 = null;
    object mLoadParam2 = null;

    string mChangeMatrial1 = string.Empty;
    string mChangeMatrialTexture1 = string.Empty;
    string mChangeMatrial2 = string.Empty;
    string mChangeMatrialTexture2 = string.Empty;

    /// <summary>
    /// Added to elapsed time in the trigger and end checks. It starts at 0 and is not changed in
    /// this class.
    /// </summary>
    float mAddTime = 0;
    /// <summary>
    /// Seconds after start at which chained effects fire; -1 turns the trigger off. Both end checks
    /// also wait for mTriggerDone.
    /// </summary>
    private float mParticleTriggerTime = 0;
    private bool mTriggerDone = false;

    GameObject mEffectPrefab;
    private GameObject mParticleInstance = null;
    /// <summary>
    /// Stays true until an instance exists, so creation is retried on every tick while the prefab
    /// fails to load.
    /// </summary>
    bool mParticleSwitch = true;
    public delegate void Delegate_ParticleTriggerTime(int iHashCode);
    public event Delegate_ParticleTriggerTime EvnParticleTriggerTime;

    public delegate void Delegate_ParticleEffectStart(int iHashCode);
    public event Delegate_ParticleEffectStart EvnParticleEffectStart;

    public delegate void Delegate_ParticleEffectLoad(GameObject mParticle,object loadParam1,object loadParam2);
    public event Delegate_ParticleEffectLoad EvnParticleEffectLoad;

    /// <summary>
    /// Cache usage type, passed to LoadCacheRes only when bUseCache is set.
    /// </summary>
    ResUse use = ResUse.EmNormal;


    bool bHorRever = false; /** 横向翻转 */
    bool bUseCache = false;

    public GameObject ParticleParent
    {
        get { return mParticleParent; }
        set { mParticleParent = value; }
    }

    string mParticleName = string.Empty;
    public string ParticleName
    {
        get { return mParticleName; }
        set { mParticleName = value; }
    }

    /// <summary>
    /// A value of 9999 means the instance is never removed by this effect (see the end check in
    /// Update).
    /// </summary>
    float mParticleTime = 1.0f;
    public float ParticleTime
    {
        get { return mParticleTime; }
        set { mParticleTime = value; }
    }

    Vector3 mParticlePos = Vector3.zero;
    public Vector3 ParticlePos
    {
        get { return mParticlePos; }
        set { mParticlePos = value; }
    }

    Vector3 mParticleScale = new Vector3(1.0f, 1.0f, 1.0f);
    public Vector3 ParticleScale
    {
        get { return mParticleScale; }
        set { mParticleScale = value; }
    }

    /// <summary>
    /// Every key is optional. Values are unboxed with direct casts, so an entry of the wrong type
    /// throws InvalidCastException.
    /// </summary>
    public override void SetParameters(Dictionary<byte, object> parameters)
    {
        base.SetParameters(parameters);

        if (parameters.ContainsKey((byte)ParticleEffectParameters.ParticleParent))
        {
            ParticleParent = (GameObject)parameters[(byte)ParticleEffectParameters.ParticleParent];
        }

        if (parameters.ContainsKey((byte)ParticleEffectParameters.ParticleName))
        {
            ParticleName = (string)parameters[(byte)ParticleEffectParameters.ParticleName];
        }

        if (parameters.ContainsKey((byte)ParticleEffectParameters.ParticleTime))
        {
            mParticleTime = (float)parameters[(byte)ParticleEffectParameters.ParticleTime];
        }

        if (parameters.ContainsKey((byte)ParticleEffectParameters.ParticlePos))
        {
            ParticlePos = (Vector3)parameters[(byte)ParticleEffectParameters.ParticlePos];
        }

        if (parameters.ContainsKey((byte)ParticleEffectParameters.ParticleScale))
        {
            ParticleScale = (Vector3)parameters[(byte)ParticleEffectParameters.ParticleScale];
        }

        if (parameters.ContainsKey((byte)ParticleEffectParameters.ParticleTriggerTime))
        {
            mParticleTriggerTime = (float)parameters[(byte)ParticleEffectParameters.ParticleTriggerTime];
        }

        if (parameters.ContainsKey((byte)ParticleEffectParameters.ParticleChangeMatrial1))
        {
            mChangeMatrial1 = (string)parameters[(byte)ParticleEffectParameters.ParticleChangeMatrial1];
        }

        if (parameters.ContainsKey((byte)ParticleEffectParameters.ParticleChangeTexture1))
        {
            mChangeMatrialTexture1 = (string)parameters[(byte)ParticleEffectParameters.ParticleChangeTexture1];
        }

        if (parameters.ContainsKey((byte)ParticleEffectParameters.ParticleChangeMatrial2))
        {
            mChangeMatrial2 = (string)parameters[(byte)ParticleEffectParameters.ParticleChangeMatrial2];
        }

        if (parameters.ContainsKey((byte)ParticleEffectParameters.ParticleChangeTexture2))
        {
            mChangeMatrialTexture2 = (string)parameters[(byte)ParticleEffectParameters.ParticleChangeTexture2];
        }

        if (parameters.ContainsKey((byte)ParticleEffectParameters.ParticleEndDel))
        {
            mEndDel = (bool)parameters[(byte)ParticleEffectParameters.ParticleEndDel];
        }

        if (parameters.ContainsKey((byte)ParticleEffectParameters.ParticleEndPause))
        {
            mEndPause = (bool)parameters[(byte)ParticleEffectParameters.ParticleEndPause];
        }

        if (parameters.ContainsKey((byte)ParticleEffectParameters.ParticleLoadPar1))
        {
            mLoadParam1 = parameters[(byte)ParticleEffectParameters.ParticleLoadPar1];
        }

        if (parameters.ContainsKey((byte)ParticleEffectParameters.ParticleLoadPar2))
        {
            mLoadParam2 = parameters[(byte)ParticleEffectParameters.ParticleLoadPar2];
        }

        if (parameters.ContainsKey((byte)ParticleEffectParameters.ParticleHorRever))
        {
            bHorRever = (bool)parameters[(byte)ParticleEffectParameters.ParticleHorRever];
        }

        if (parameters.ContainsKey((byte)ParticleEffectParameters.ParticleUseCache))
        {
            bUseCache = (bool)parameters[(byte)ParticleEffectParameters.ParticleUseCache];
        }

        if (parameters.ContainsKey((byte)ParticleEffectParameters.ParticleCacheUseType))
        {
            // The stored value must be a boxed int; it is unboxed as int and then converted to
            // ResUse.
            use = (ResUse)(int)parameters[(byte)ParticleEffectParameters.ParticleCacheUseType];
            
        }
    }

    void Start()
    {
    }

    void Update()
    {
        if (!Active)
        {
            return;
        }

        // mRunOnce comes from the base class and is not reset here, so the start event is raised
        // once while that flag stays set.
        if (!mRunOnce)
        {
            mRunOnce = true;
            if (EvnParticleEffectStart != null)
            {
                EvnParticleEffectStart(HashCode);
            }
        }

        UpdateEffectTimer();

        if (mEffectTimer >= mEffectUpdateTime)
        {
            // The 0.001 margin means the elapsed time must pass the trigger time, not merely equal
            // it. For example, with trigger 0.5 the chain fires on the first tick at 0.501 or
            // later. With the default of 0 it fires on the first tick.
            if (!mTriggerDone && mParticleTriggerTime != -1.0f &&
                          (mDeltaTime + mAddTime - mParticleTriggerTime) >= 0.001f)
            {
                // The chained effects are activated once, at the trigger time. A listed id of -1
                // is skipped.
                if (mDictEvent.ContainsKey((byte)EffectEvent.EE_ParticleTriggerTime))
                {
                    List<int> effectIds = mDictEvent[(byte)EffectEvent.EE_ParticleTriggerTime];
                    foreach (int effectId in effectIds)
                    {
                        if (effectId != -1)
                        {
                            FightEffectManager.GetInst().ActiveEffect(effectId);
                        }
                    }
                }
                // Set even when no chained effects are listed, because the end checks below depend
                // on it.
                mTriggerDone = true;
            }

            if (mParticleSwitch)
            {
                if (bUseCache)
                {
                    // Either source can give null, or an object that is not a GameObject; in that
                    // case nothing is spawned and the load is retried on the next tick.
                    mEffectPrefab = ResourceManager.GetIns().LoadCacheRes(ParticleName, use, ResType.EmSrcouceRes) as GameObject;
                }
                else
                {
                    mEffectPrefab = Resources.Load(ParticleName) as GameObject;
                }

                if (mEffectPrefab != null)
                {
                    // The instance is created at this object's local position and rotation, then
                    // reparented. ParticleParent must be set, or the reparenting throws
                    // NullReferenceException.
                    GameObject goPartile = Instantiate(mEffectPrefab, transform.localPosition, transform.localRotation) as GameObject;
                    goPartile.transform.parent = ParticleParent.transform;
                    // x and y come from ParticlePos; z keeps the prefab's own local z.
                    goPartile.transform.localPosition = new Vector3(ParticlePos.x, ParticlePos.y, mEffectPrefab.transform.localPosition.z);
                    
                    if (bHorRever)
                    {
                        // When flipped, the local Y Euler angle is set to -180 degrees.
                        goPartile.transform.localRotation = Quaternion.Euler(goPartile.transform.localRotation.x, -180f,
                        goPartile.transform.localRotation.z);
                    }

                    goPartile.transform.localScale = ParticleScale;
                    //给新生成的特效对象起个名字
                    string strParentNmae = goPartile.transform.parent.name;
                    // The instance is named "parent_particle"; it is found again at the end by
                    // the stored reference.
                    goPartile.name = strParentNmae + "_" + mParticleName;
                    mParticleInstance = goPartile;

                    // Listeners receive the instance before any texture swap below, but after its
                    // position, scale and name are set.
                    if(EvnParticleEffectLoad != null)
                    {
                        EvnParticleEffectLoad(goPartile,mLoadParam1,mLoadParam2);
                    }
                    // Cleared here so no second instance is spawned on later ticks.
                    mParticleSwitch = false;

                    // First swap: a new Material copied from the named child's material gets the
                    // main texture from Resources and, if one exists, an alpha texture named with
                    // "_no" appended. The copy is assigned only when the main texture loads.
                    if (mChangeMatrial1 != string.Empty)
                    {
                        GameObject childGo = UIHelper.GetChildByName(goPartile, mChangeMatrial1, false);
                        if (childGo != null)
                        {
                            Material matrial = new Material(childGo.renderer.material);
                            if (matrial != null)
                            {
                                Texture2D texture = Resources.Load(mChangeMatrialTexture1, typeof(Texture2D)) as Texture2D;
                                if (texture != null)
                                {
                                    matrial.SetTexture("_MainTex", texture);
                                    Texture2D texAlpha = UIHelper.LoadTextureByName(mChangeMatrialTexture1 + "_no", ResUse.EmNormal) as Texture2D;
                                    if (texAlpha != null)
                                    {
                                        matrial.SetTexture("_AlphaTex", texAlpha);
                                    }
                                    childGo.renderer.material = matrial;
                                }
                            }
                        }
                    }

                    // Second swap: only the alpha texture is replaced. The copied material is
                    // assigned even when the alpha texture is missing, in which case an error is
                    // logged.
                    if (mChangeMatrial2 != string.Empty)
                    {
                        GameObject childGo = UIHelper.GetChildByName(goPartile, mChangeMatrial2, false);
                        if (childGo != null)
                        {
                            Material matrial = new Material(childGo.renderer.material);
                            if (matrial != null)
                            {
                                Texture2D texAlpha = UIHelper.LoadTextureByName(mChangeMatrialTexture2 + "_no", ResUse.EmNormal) as Texture2D;
                                if (texAlpha != null)
                                {
                                    matrial.SetTexture("_AlphaTex", texAlpha);
                                }
                                else
                                {
                                    UIDebug.LogError("@@@texAlpha == null," + mChangeMatrialTexture2 + "_no");
                                }
                                childGo.renderer.material = matrial;
                            }
                        }
                    }
                  
                    // Every child particle system plays at the base class's nStartSpeed.
                    ParticleSystem[] p_s = goPartile.GetComponentsInChildren<ParticleSystem>();
                    if (p_s != null)
                    {
                        foreach (ParticleSystem p in p_s)
                        {
                            if (p != null)
                            {
                                p.playbackSpeed = this.nStartSpeed;
                            }
                        }

                    }
                }
            }

            // With 9999 the effect ends as soon as the trigger has fired, and the instance stays
            // in place. The return also skips the timer reset and the timeout check below.
            if (mParticleTime == 9999)
            {
                if (mTriggerDone)
                {
                    Active = false;
                    FightEffectDone(HashCode);

                    if(mEffectTime<=0)
                    {
                        ActiveEventEffect((int)EffectEvent.EE_ParticleDone);
                    }
                }
                return;
            }
            else if (mTriggerDone && (mDeltaTime + mAddTime) >= ParticleTime)
            {
                // The instance is taken from the stored reference. If it has already been
                // destroyed elsewhere, the effect still ends normally.
                GameObject go = mParticleInstance;
                if (go != null)
                {
                    // Pausing takes precedence over deletion; with neither flag set, the instance
                    // is left running and only a log line is written.
                    if (mEndPause)
                    {
                        UIDebug.Log("特效结束了特效暂停==============================", UIDebugLogType.Debug);
                        ParticleSystem[] p_s = go.GetComponentsInChildren<ParticleSystem>();
                        if (p_s != null)
                        {
                            foreach (ParticleSystem p in p_s)
                            {
                                if (p != null)
                                {
                                    p.Pause(true);
                                }
                            }
                        }
                    }
                    else if (mEndDel)
                    {
                        // DestroyImmediate removes the instance at once, rather than at the end of
                        // the frame.
                        DestroyImmediate(go);
                    }
                    else
                        UIDebug.Log("特效结束了没有删除==============================", UIDebugLogType.Debug);
                }

                Active = false;
                FightEffectDone(HashCode);
                if (mEffectTime <= 0)
                {
                    ActiveEventEffect((int)EffectEvent.EE_ParticleDone);
                }
                return;
            }

            // Reached only while the particle is still running.
            mEffectTimer = 0.0f;
        }

        // EE_EffectTimeout can fire on every frame after the effect time, since nothing here marks
        // it as sent.
        if (Active && mEffectTime > 0 && (mDeltaTime - mEffectTime) >= 0.0001f)
        {
            // The check needs mEffectTime above zero; for example, with mEffectTime 2, the event
            // fires once elapsed reaches 2.0001.
            ActiveEventEffect((int)FightEffectBase.EffectEvent.EE_EffectTimeout);
        }
    }
}
