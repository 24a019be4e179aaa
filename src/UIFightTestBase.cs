/*
 * Base for fight-effect test scenes: Start loads the skill effect and buff tables and sets up
 * fight delegates, and ticking StartPlay in the inspector calls StartPlayEffect once. bPlaying
 * blocks another play until UIMsg_EffectDone arrives; UIMsg_SetFightForm passes the fight form to
 * FightManager.
 */
using UnityEngine;
using Assets.Script.Effect.Fight;
public class UIFightTestBase : MonoBehaviour {

    public bool StartPlay;
    public bool bRedToBlue = true;
    protected bool bPlaying = false;
    private void Awake()
    {
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_SetFightForm, SetFightForm);
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_EffectDone, PlayEnd);
    }

    private void OnDestroy()
    {
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_SetFightForm, SetFightForm);
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_EffectDone, PlayEnd);
    }

    /// <summary>
    /// Public so derived classes can run it from their own Start.
    /// </summary>
    public void Start ()
    {
        NewSkillManager.GetInst().LoadEffectInfo("Data/SkillEffectInfo");
        BuffManager.getInstance().LoadBuffEffect("Data/BuffEffectInfo");
        FightManager.GetInst().InitDelegates();
    }
    void Update()
    {
        if (bPlaying)
            return;

        if (StartPlay)
        {
            StartPlay = false;
            StartPlayEffect();
            bPlaying = true;
        }
    }
    protected void SetFightForm(MsgEventParam param)
    {
        UIPopupFightForm form = (UIPopupFightForm)param.objParam;
        FightManager.GetInst().SetFightForm(form);
    }
    /// <summary>
    /// Test subclasses override this to start their effect; the base does nothing.
    /// </summary>
    protected virtual void StartPlayEffect()
    {
    }

    protected void PlayEnd(MsgEventParam param)
    {
        bPlaying = false;
    }
    
}
