using UnityEngine;
using System.Collections.Generic;
using Assets.Script.Bag;
using Assets.Script.Strength;

public class UIOfficersExplore : MonoBehaviour
{
    /// <summary>
    /// Static, so the value is shared by every instance and survives this screen being closed.
    /// </summary>
    public static bool MIsEffectBack = false;
    public enum EType
    {
        /// <summary>
        /// The values follow NoExplore = 0, so RollIng is 1 and Select is 2.
        /// </summary>
        NoExplore = 0, RollIng, Select,
    }

    public GameObject mBtnSelectOfficers;
    public GameObject mSelectObject;
    public GameObject mBtnStartExplore;

    public GameObject mBtnRule;
    public UILabel mLblHeroName;
    public GameObject mShadow;
    public UITexture mImg;
    public GameObject mRuleObject;
    public GameObject mParentBarObject;
    public GameObject mEffectObject;
    public GameObject mExploreObject;

    public List<GameObject> mAnimationList = new List<GameObject>();
    public List<GameObject> mTDRList = new List<GameObject>();
    public List<GameObject> officersList = new List<GameObject>();
    public List<GameObject> mCountyList = new List<GameObject>();
    public List<GameObject> mBingZhongList = new List<GameObject>();
    public List<GameObject> mQualityList = new List<GameObject>();
}
