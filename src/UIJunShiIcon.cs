/*
 * Drives one slot icon that holds the current skill or warcraft entry and opens a description
 * pop-up when clicked. On ChangeSkill the previous skill's sprite goes on mReplaceIcon and the new
 * one on mCommonIcon. A one-second scale-and-fade effect then runs on their shared parent, and its
 * callback hides mReplaceIcon. A click calls the single registered listener and then instantiates
 * a UIJunShiDes under the fight form.
 */
using System;
using Assets.Script.Common;
using UnityEngine;


public class UIJunShiIcon : MonoBehaviour
{
    public UISprite mCommonIcon;
    public UISprite mReplaceIcon;
    private NewSkillInfo mCurSkill;
    private WarcraftManager.WarcraftInfo mCurWarcraft;
    /// <summary>
    /// The change effect shrinks the icons' parent from this scale down to 1 over one second.
    /// </summary>
    private Vector3 mStartScale = new Vector3(1.6f, 1.6f, 1.6f);

    public delegate void Delegate_ClickThis(NewSkillInfo mCurSkill);

    private event Delegate_ClickThis Evn_ClickThis;
    void Start()
    {
        UIEventListener.Get(gameObject).onClick = OnClickThis;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetDefault()
    {
        mCommonIcon.gameObject.SetActive(false);
        mReplaceIcon.gameObject.SetActive(false);
        // Clears the skill but leaves mCurWarcraft, so a click can still open the warcraft
        // description.
        SetSkill(null);
    }

    public void SetSkill(NewSkillInfo mSkillInfo)
    {
        mCurSkill = mSkillInfo;
    }

    public void SetCurWarcraftInfo(WarcraftManager.WarcraftInfo warcraftInfo)
    {
        mCurWarcraft = warcraftInfo;
    }

    public void ChangeSkill(NewSkillInfo mSkillInfo)
    {
        if (mSkillInfo != null)
        {
            mCommonIcon.gameObject.SetActive(true);
        }

        // This reads mCurSkill before SetSkill overwrites it below, so mReplaceIcon shows the
        // previous skill during the effect. Moving SetSkill above this check would show the new
        // skill on both icons.
        if (mCurSkill == null)
        {
            mReplaceIcon.gameObject.SetActive(false);
        }
        else
        {
            mReplaceIcon.gameObject.SetActive(true);
            ChangeIcon(mReplaceIcon, mCurSkill.mIcon);
        }
        SetSkill(mSkillInfo);
        // mSkillInfo may be null; the common icon is only changed when a skill is given.
        if (mSkillInfo != null)
        {
            ChangeIcon(mCommonIcon, mSkillInfo.mIcon);
        }
        PlayChangeEffect();
        gameObject.SetActive(true);
    }


    public void ChangeWarcraft(WarcraftManager.WarcraftInfo mWarcraftInfo)
    {
        if (mWarcraftInfo != null)
        {
            mCommonIcon.gameObject.SetActive(true);
        }
      
        // Only the warcraft is stored. mCurSkill keeps its old value, and OnClickThis checks the
        // skill first.
        SetCurWarcraftInfo(mWarcraftInfo);

        if (mWarcraftInfo != null)
        {
            ChangeIcon(mCommonIcon, mWarcraftInfo.icon);
        }
        PlayChangeEffect();
        gameObject.SetActive(true);
    }

    protected void PlayChangeEffect()
    {
        GameObject mParentObj = mCommonIcon.gameObject.transform.parent.gameObject;
        HandleMgr.getInstance().ScaleObject(mParentObj, this.mStartScale, new Vector3(1, 1, 1), 1.0f);
        // PlayEffectEnd, which hides mReplaceIcon, is passed as the callback of this one-second
        // fade from 0.5 to 1.
        HandleMgr.getInstance().AlphaObject(mParentObj, 0.5f, 1f, 1.0f, false, 0f, PlayEffectEnd);
    }

    protected void PlayEffectEnd()
    {
        mReplaceIcon.gameObject.SetActive(false);
    }

    protected void ChangeIcon(UISprite mSprite, string szSpriteName)
    {
        mSprite.spriteName = szSpriteName;
    }

    protected void OnClickThis(GameObject mObj)
    {
       
        if (mCurSkill == null && mCurWarcraft == null)
        {
            return;
        }
        // The listener receives mCurSkill, which is null when only a warcraft is set.
        if (Evn_ClickThis != null) Evn_ClickThis(mCurSkill);


        UnityEngine.Object mPrefabRes = Resources.Load("NewUIPrefab/JunShiDes");
        if (mPrefabRes == null)
        {
            return;
        }
        // The instance is parented to the fight form with unit scale and zero position and left
        // inactive. StartEffect in UIJunShiDes activates it after fading its children.
        GameObject mPopupObj = (GameObject)Instantiate(mPrefabRes);
        if (mPopupObj == null)
        {
            return;
        }
        mPopupObj.transform.parent = FightManager.GetInst().GetFightForm().gameObject.transform;
        mPopupObj.transform.localScale = Vector3.one;
        mPopupObj.transform.localPosition = Vector3.zero;
        mPopupObj.SetActive(false);
        UIJunShiDes mNewbieTeach = mPopupObj.GetComponent<UIJunShiDes>();
        if (mNewbieTeach == null)
        {
            return;
        }
        if (mCurSkill != null)
        {
            mNewbieTeach.ShowSkill(mCurSkill);
        }
        else
        {
            mNewbieTeach.ShowWarcraft(mCurWarcraft);
        }
    }

    public void RegisterClickEvent(Delegate_ClickThis mClickEvent)
    {
        // This is a plain assignment, so a new handler replaces the previous one and passing null
        // removes it.
        Evn_ClickThis = mClickEvent;
    }

}
