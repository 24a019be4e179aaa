/*
 * Base for fight components: each one is built around a FightEventData, activated through
 * ActiveComponent, Init and CreateComponent, and later ended with ComponentDone. CreateComponent
 * draws a sequence number from a static counter shared by all components. Init then raises the
 * static EvnComponentStart event with the type and tag code a subclass has set. ComponentDone
 * raises EvnComponentDone at most once per instance and then calls OnClearRes. Resource preloading
 * goes through OnPreLoadRes, whose default broadcasts the finish message at once, and through a
 * lazily created FightResPreloader.
 */
using UnityEngine;
using Assets.Script.Effect.Fight;
using FightEvent = Assets.Script.Effect.Fight.FightEvent;

public class ComponentBase
{
    #region Define Type/Action_Delegate

    /// <summary>
    /// Raised by ComponentDone with the caller's hash code, the component's type and tag code, and
    /// the two custom values a subclass may fill.
    /// </summary>
    public delegate void Delegate_Component_Done(int hashCode, ComponentType type, int tagCode, int customValue1, int customValue2);
    public delegate void Delegate_Component_Start(ComponentType type, int tagCode);

    #endregion


    #region Enum
	public enum ComponentType
    {
	    CT_AuraRel = 0,
        CT_Buff,
        CT_PlayerJoin,
        CT_NormalAttack,
        CT_EffectAttack,
        CT_PlayerDead,
        CT_ForTest,
        CT_FightFinish,
        CT_FightPlayerShow,
        CT_LeadSkill,
        CT_OneBegin,
        CT_OneEnd,
        CT_DropItem,
        CT_FightActover,
        CT_JunShiSkill,
        CT_SkillAttack,
        CT_FightStart,
        CT_WARCARD,
        CT_FightAccount,
        CT_BuffUpdate,
        CT_BuffDelete,
        CT_AngerSkill,
        CT_BuffEffect,
        CT_CardAttAdjust,
        CT_PlayerLeave,
        CT_PlayerHeadMove,
        CT_ManyBuf,
        Unknown,
	}
    #endregion

    
    #region Evnes

    /// <summary>
    /// Static, so one subscription receives the events of every component instance.
    /// </summary>
    public static event Delegate_Component_Done EvnComponentDone;
    public static event Delegate_Component_Start EvnComponentStart;

    #endregion


    protected int mHashCode = -1; 
    /// <summary>
    /// Shared across all instances; starting at -1 means the first GenCode call yields 0.
    /// </summary>
    private static int genHC = -1;
    protected ComponentType mComponentType = ComponentType.Unknown;

    protected int mCustomValue1 = 0;
    protected int mCustomValue2 = 0;

    private int mTagCode = -1;

    protected bool bHasDone = false;

    protected FightEvent.FightEventData eventData;
    private FightResPreloader mResPreloader = null;

    #region Properties

    public FightResPreloader ResPreloader
    {
        get
        {
            // Cached per instance. Each instance that first reads this adds its own
            // FightResPreloader component to the FightPreloader object, which is looked up under
            // the ResourceManager object and created there if absent.
            if (mResPreloader == null)
            {
                GameObject preloadObj = UIHelper.GetChildByName(ResourceManager.GetIns().gameObject, "FightPreloader",
                                                                false, false);
                if (preloadObj == null)
                {
                    preloadObj = new GameObject();
                    preloadObj.name = "FightPreloader";
                    preloadObj.transform.parent = ResourceManager.GetIns().gameObject.transform;
                    preloadObj.transform.localScale = Vector3.one;
                    preloadObj.transform.localPosition = Vector3.zero;
                }

                mResPreloader = preloadObj.AddComponent<FightResPreloader>();
            }

            return mResPreloader;
        }
    }
    public virtual void OnClearRes()
    {
    }

    /// <summary>
    /// The default has nothing to load, so it signals completion immediately; subclasses that
    /// preload override this.
    /// </summary>
    public virtual void OnPreLoadRes()
    {
        OnPreLoadResFinish();
    }

    public void OnPreLoadResFinish()
    {
        //广播 加载完成
        MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_FightResPreLoadFinish, null);
    }

    public ComponentType GetComponentType { get { return mComponentType; } }

    public int HashCode
    {
        get { return mHashCode; }
    }
    #endregion
  

    public ComponentBase(FightEvent.FightEventData data)
    {
        SetFightEventData(data);
    }

    public void SetFightEventData(FightEvent.FightEventData data)
    {
        eventData = data;
    }

    public void SetTagCode(int iTageCode)
    {
        mTagCode = iTageCode;
    }

    public int GetTagCode()
    {
        return mTagCode;
    }

    public virtual void ActiveComponent()
    {
        Init();
    }

    public virtual void Init()
    {
        CreateComponent();
        // Raised after CreateComponent, so subclasses have set mComponentType by then. A subclass
        // that overrides Init without calling the base, as FightFinish does, skips this event.
        if (EvnComponentStart != null)
            EvnComponentStart(mComponentType, mTagCode);
    }

    public virtual void CreateComponent()
    {
        GenCode();
        DebugInfo();
        
    }

    public void GenCode()
    {
        // Pre-increment of the shared counter: three components created in turn get 0, 1 and 2.
        mHashCode = ++genHC;
    }

    public void ComponentDone(int hashCode)
    {
        // bHasDone makes this one-shot: later calls neither raise the event nor clear resources
        // again.
        if (!bHasDone)
        {
            if (EvnComponentDone != null)
                EvnComponentDone(hashCode, mComponentType, mTagCode, mCustomValue1, mCustomValue2);

            OnClearRes();
            bHasDone = true;
        }
    }

    private void DebugInfo()
    {
        if (FightSimulator.GetInstance().ShowDebugInfo)
        {
            UIDebug.LogError("-------------Create Component:" + mComponentType.ToString() + ", hash code is:" + mHashCode.ToString());
        }
    }

    public virtual void GoOnBattle()
    {
    }


    protected void PlaySound(string sPath)
    {
        // A missing path, or an asset that is not an AudioClip, plays nothing.
        Object ob = Resources.Load(sPath);
        AudioClip ac = ob as AudioClip;
        if (ac == null)
            return;

        NGUITools.PlaySound(ac);
    }
}
