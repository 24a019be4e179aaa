/*
 * Card-edit popup that writes a card's name, level, attack and defence ranges, star level and
 * image into widgets, and tracks which card is equipped in each of four equipment slots. OnEquip
 * turns a zero-based slot button index into a one-based slot number kept in currentSelectIndex.
 * OnSelectedEquipCard later reads that number to pick the slot field that receives the chosen card
 * id, so OnEquip must run first. OnEquipInfoChanged overwrites all four slot ids and the equipment
 * stat range at once, then passes the stats to the static event. Each setter calls InitControls
 * and then skips any widget reference that is null.
 */
using System;
using System.Collections;
using UnityEngine;

public class UIPopupCardEdit : UIPopupBase
{

    /// <summary>
    /// Carries only the attack and defence ranges to subscribers, not the slot ids.
    /// </summary>
    public delegate void Delegate_EquipInfoChanged(int minAttack,int maxAttack,int minDefence,int maxDefence);

    /// <summary>
    /// Holder for a base card id and four equipment ids, all starting at -1.
    /// </summary>
    public class EquipInfo
    {
        public int baseCardId = -1;
        public int equipID_1 = -1;
        public int equipID_2 = -1;
        public int equipID_3 = -1;
        public int equipID_4 = -1;
    }

    UILabel mLabelName;
    UILabel mLabelLevel;
    UILabel mLabelAttack;
    UILabel mLabelDefend;
    UISlider mSliderCardLevel;
    OStarLevel mStarLevel;
    UISprite mSpriteCardImage;
    String mLabelName_Name = "UILabel_PopupCtrl_CardEdit_CardName";
    String mLabelName_Level = "UILabel_PopupCtrl_CardEdit_CardLevel";
    String mLabelName_Attack = "UILabel_PopupCtrl_CardEdit_CardAttack";
    String mLabelName_Defend = "UILabel_PopupCtrl_CardEdit_CardDefend";
    String mSliderName_CardLeve = "UILabel_PopupCtrl_CardEdit_CardLevel";
    String mStarLevelName_StarLevel = String.Empty;
    String mSpriteName_CardImage = String.Empty;
    /// <summary>
    /// Static, so the handlers are shared by every instance of the popup and stay attached until
    /// they are removed.
    /// </summary>
    public static event Delegate_EquipInfoChanged EvnOnEquipInfoChanged;
    Hashtable mHtblEquipInfo = new Hashtable();
    int mEquipMinAttack = 0;
    int mEquipMaxAttack = 0;
    int mEquipMinDefence = 0;
    int mEquipMaxDefence = 0;
    int mSkillMinAttack = 0;
    int mSkillMaxAttack = 0;
    int mSkillMinDefence = 0;
    int mSkillMaxDefence = 0;
    int mEquipID_1 = -1;
    int mEquipID_2 = -1;
    int mEquipID_3 = -1;
    int mEquipID_4 = -1;

    /// <summary>
    /// Equipped card id per slot, written only by OnSelectedEquipCard and OnEquipInfoChanged; each
    /// is -1 until one of them assigns it.
    /// </summary>
    int mEquipIDWeapon = -1;
    int mEquipIDAromor = -1;
    int mEquipIDMount = -1;
    int mEquipIDTreasure = -1;

    int mBaseCardID = -1;
    ODynamicImage mDynamicImage;

    protected override void InitControls()
    {
    }

    /// <summary>
    /// Slot number from 1 to 4 chosen by the last OnEquip call; while it is still -1,
    /// OnSelectedEquipCard stores nothing.
    /// </summary>
    int currentSelectIndex = -1;

    /// <summary>
    /// Index 0..3 maps to slot 1..4 and to button code 203..206; for example, OnEquip(2) sets slot
    /// 3 and passes 205. Any other index leaves all state unchanged.
    /// </summary>
    public void OnEquip(int index)
    {
        switch (index)
        {
            case 0:
                currentSelectIndex = 1;
                ChildButtonClicked(203);
                break;
            case 1:
                currentSelectIndex = 2;
                ChildButtonClicked(204);
                break;
            case 2:
                currentSelectIndex = 3;
                ChildButtonClicked(205);
                break;
            case 3:
                currentSelectIndex = 4;
                ChildButtonClicked(206);
                break;
            default:
                break;
        }
    }

    public void OnSelectedEquipCard(int cardID)
    {
        AnimPanel animPanel = AnimPanel.GetActiveAnimPanel();
        if (animPanel != null)
        {
        }

        // Example: after OnEquip(1), currentSelectIndex is 2, so cardID goes to mEquipIDAromor.
        // The selection is never cleared, so later calls keep overwriting the same slot until
        // OnEquip picks another.
        switch (currentSelectIndex)
        {
            case 1:
                mEquipIDWeapon = cardID;
                break;
            case 2:
                mEquipIDAromor = cardID;
                break;
            case 3:
                mEquipIDMount = cardID;
                break;
            case 4:
                mEquipIDTreasure = cardID;
                break;
            default:
                break;
        }
    }

    public void SetName(string name)
    {
        InitControls();

        if (mLabelName != null)
        {
            mLabelName.text = name;
        }

    }

    public void SetCardLevel(int level)
    {
        InitControls();

        if (mLabelLevel != null)
        {
            mLabelLevel.text = Convert.ToString(level);
        }
    }

    public void SetBaseCardID(int id)
    {
        mBaseCardID = id;
    }

    public void SetAttack(float min, float max)
    {
        InitControls();

        if (mLabelAttack != null)
        {
            // Joins min and max with a hyphen using Convert.ToString on floats, so (12, 18.5)
            // gives "12-18.5" under the current culture's number format.
            mLabelAttack.text = Convert.ToString(min) + "-" + Convert.ToString(max);
        }

    }

    public void SetDefend(float min, float max)
    {
        InitControls();
        if (mLabelDefend != null)
        {
            mLabelDefend.text = Convert.ToString(min) + "-" + Convert.ToString(max);
        }
    }

    public void SetStarLevel(int starLevel)
    {
        InitControls();

        if (mStarLevel != null)
        {
            mStarLevel.StarLevel = starLevel;
        }
    }

    public void SetCardImage(string imgName)
    {
        InitControls();

        if (mDynamicImage != null)
        {
            mDynamicImage.SetTexture(imgName);
        }
    }

    private void ChildButtonClicked(int index)
    {
        AnimPanel animPanel = AnimPanel.GetActiveAnimPanel();
        // Only codes 201 and 202 have a case; the codes 203 to 206 passed by OnEquip match none.
        switch (index)
        {
            case 201:
            case 202:
                if (animPanel != null)
                {

                }
                break;
        }
    }

    /// <summary>
    /// Replaces all four slot ids and the equipment stat range in one step. Subscribers then get
    /// only the four stat values, and the null check skips the invoke when no handler is attached.
    /// </summary>
    void OnEquipInfoChanged(int minAtk, int maxAtk, int minDfn, int maxDfn, int idW, int idA, int idM, int idT)
    {
        mEquipIDWeapon = idW;
        mEquipIDAromor = idA;
        mEquipIDMount = idM;
        mEquipIDTreasure = idT;
        mEquipMinAttack = minAtk;
        mEquipMaxAttack = maxAtk;
        mEquipMinDefence = minDfn;
        mEquipMaxDefence = maxDfn;
        if ((null != EvnOnEquipInfoChanged))
        {
            EvnOnEquipInfoChanged.Invoke(minAtk, maxAtk, minDfn, maxDfn);
        }
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
}
