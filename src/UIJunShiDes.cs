/*
 * Shows a short-lived pop-up with the name, description and icon of either a skill or a warcraft
 * entry. ShowSkill and ShowWarcraft fill the labels and choose which of the two icons is visible.
 * StartEffect then fades and slides the object in, fades it back out, and passes OnEffectEnd,
 * which destroys the object, so each instance is shown only once.
 */
using System;
using UnityEngine;


public class UIJunShiDes : MonoBehaviour
{
    public UILabel mText;
    public UILabel mSkillName;
    public UISprite mSkillIcon;
    public UISprite mWarcarftIcon;
    /// <summary>
    /// The pop-up slides from this local position to mEndPos. With the defaults it rises 31 units
    /// to (0, 0) and keeps z at -100.
    /// </summary>
    public Vector3 mStartPos = new Vector3(0f, -31, -100f);
    public Vector3 mEndPos = new Vector3(0f, 0, -100f);
    public float fStartAlpha;
    public float fEndAlpha = 1.0f;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowSkill(NewSkillInfo mSkillInfo)
    {
        ChangeSkill(mSkillInfo);
        StartEffect();
    }

    public void ShowWarcraft(WarcraftManager.WarcraftInfo mWarcraftInfo)
    {
        ChangeWarcraft(mWarcraftInfo);
        StartEffect();
    }

    protected void SetDes(NewSkillInfo mSkillInfo)
    {
        mText.text = mSkillInfo.mSkillContent;
    }

    protected void ChangeSkill(NewSkillInfo mSkillInfo)
    {
        // With null info the labels and icons keep their previous values, and both Show methods
        // still run StartEffect afterwards.
        if (mSkillInfo == null)
        {
            return;
        }

        mSkillName.text = mSkillInfo.mSkillName;
        SetDes(mSkillInfo);
        mSkillIcon.spriteName = mSkillInfo.mIcon;
        mSkillIcon.gameObject.SetActive(true);
        mWarcarftIcon.gameObject.SetActive(false);
    }

    protected void ChangeWarcraft(WarcraftManager.WarcraftInfo mWarcraftInfo)
    {
        if (mWarcraftInfo == null)
        {
            return;
        }

        mSkillName.text = mWarcraftInfo.szName;
        mText.text = mWarcraftInfo.szDescribe;
        if (mWarcarftIcon != null)
        {
            mWarcarftIcon.spriteName = mWarcraftInfo.icon;
        }
        mSkillIcon.gameObject.SetActive(false);
        mWarcarftIcon.gameObject.SetActive(true);
    }

    protected void StartEffect()
    {
        gameObject.transform.localPosition = this.mStartPos;
        // Children are faded before the object is activated, so the pop-up becomes visible already
        // at fStartAlpha.
        UIHelper.FadeAllChild(gameObject, this.fStartAlpha);
        gameObject.SetActive(true);
        HandleMgr.getInstance().AlphaObject(gameObject, this.fStartAlpha, this.fEndAlpha, 0.5f);
        HandleMgr.getInstance().MoveObject(gameObject, this.mStartPos, this.mEndPos, 0.5f);
        // Fades from fEndAlpha back to fStartAlpha and passes OnEffectEnd, which destroys the
        // pop-up, as the callback.
        HandleMgr.getInstance().AlphaObject(gameObject, this.fEndAlpha, this.fStartAlpha, 0.5f, false, 2.0f, OnEffectEnd);
    }

    protected void OnEffectEnd()
    {
        UnityEngine.Object.DestroyImmediate(gameObject);
    }
}
