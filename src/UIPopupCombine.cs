/*
 * Combination popup with up to six ingredient slots (OCombineItem), a preview image and name for
 * the generated object, and arrow, mode and combine buttons. InitCtrls runs once: it caches child
 * widgets by name and finds the arrow and mode buttons anywhere in the scene. SetCombineMode
 * stores the mode (3, 4 or 6), clears the slots and shows only those the mode uses. SetItemData
 * then routes each ingredient index to a slot that depends on that mode, so the mode must be set
 * before data arrives. ChildButtonClicked enables the combine collider for codes below 52000;
 * codes 52002 to 52004 reset the view and raise EvnChooseType with 1, 2 or 3.
 */
using System;
using UnityEngine;


public class UIPopupCombine : IgnoreTimeScale
{
    /// <summary>
    /// The value passed is the choice 1, 2 or 3 from ChildButtonClicked.
    /// </summary>
    public delegate void Delegate_ChooseType(int type);

    OCombineItem mCombineItem_1;
    OCombineItem mCombineItem_2;
    OCombineItem mCombineItem_3;
    OCombineItem mCombineItem_4;
    OCombineItem mCombineItem_5;
    OCombineItem mCombineItem_6;
    
    UISprite mSprite_ItemBorder_1;
    UISprite mSprite_ItemBorder_2;
    UISprite mSprite_ItemBorder_3;
    UISprite mSprite_ItemBorder_4;

    GameObject mButtonArrowLeft;
    GameObject mButtonArrowRight;

    GameObject mButtonCombine_3H;
    GameObject mButtonCombine_4H;
    GameObject mButtonCombine_6H;

    /// <summary>
    /// Public, but InitCtrls overwrites it with the child ODynamicImage named DynImage_GenObject
    /// when one exists.
    /// </summary>
    public ODynamicImage mDynImage_GenObject;
    CombinePreviewController mCombinePreview;

    /// <summary>
    /// InitCtrls replaces it with the child collider named Button_Combine and then disables it.
    /// ChangeButtonBoxCollider, ChildButtonClicked and InitCtrls use it without a null check, so it
    /// must resolve to a collider.
    /// </summary>
    public BoxCollider mCombinButton;

    /// <summary>
    /// Static event, shared by every instance of this popup.
    /// </summary>
    public static event Delegate_ChooseType EvnChooseType;

    UILabel mLabelGenObjectName;

    String mCombinButtonName = "Button_Combine";

    String CIName_1 = "CombineItem_1";
    String CIName_2 = "CombineItem_2";
    String CIName_3 = "CombineItem_3";
    String CIName_4 = "CombineItem_4";
    String CIName_5 = "CombineItem_5";
    String CIName_6 = "CombineItem_6";

    String UISpriteName_ItemBorder_1 = "Sprite_UIPopupCombine_Image_1";
    String UISpriteName_ItemBorder_2 = "Sprite_UIPopupCombine_Image_2";
    String UISpriteName_ItemBorder_3 = "Sprite_UIPopupCombine_Image_3";
    String UISpriteName_ItemBorder_4 = "Sprite_UIPopupCombine_Image_4";

    String UIButtonName_ArrowLeft = "Button_UIPopupCombine_ArrorLeft";
    String UIButtonName_ArrowRight = "Button_UIPopupCombine_ArrorRight";
    String UIButtonName_Combine_3H = "Button_UIPopupCombine_SelectHero_3";
    String UIButtonName_Combine_4H = "Button_UIPopupCombine_SelectHero_4";
    String UIButtonName_Combine_6H = "Button_UIPopupCombine_SelectHero_6";
    
    String mLabelName_GenObjectName = "Label_Combine_Name";
    String mDynamicImageName_GenObject = "DynImage_GenObject";

    /// <summary>
    /// mCombineMode stays -1 until SetCombineMode runs, and with any mode other than 3, 4 or 6
    /// SetItemData fills no slot. mCombineFlag is only stored and read back through CombineFlag.
    /// </summary>
    int mCombineMode = -1;
    int mCombineFlag = -1;

    private bool mInit = false;
    public UIDraggablePanel mUIDraggablePanel;

    /// <summary>
    /// Always returns true, so whether EvnChooseType is raised depends only on whether it has
    /// subscribers.
    /// </summary>
    bool ButtonCanClicked()
    {
        return true;
    }

    public int CombineFlag
    {
        get { return mCombineFlag; }
    }

    public int CombineMode
    {
        get { return mCombineMode; }
    }

    public void SetCombineFlag(int flag)
    {
        mCombineFlag = flag;
    }

    /// <summary>
    /// InitCtrls must run before the clears because it is the only place the slot fields are
    /// assigned. The six ClearCombineItem calls have no null check, unlike the SetVisible calls
    /// below, so all six slot children must exist.
    /// </summary>
    public void SetCombineMode(int iMode, bool bShow)
    {
        mCombineMode = iMode;

        InitCtrls();

        mCombineItem_1.ClearCombineItem();
        mCombineItem_2.ClearCombineItem();
        mCombineItem_3.ClearCombineItem();
        mCombineItem_4.ClearCombineItem();
        mCombineItem_5.ClearCombineItem();
        mCombineItem_6.ClearCombineItem();

        // Mode 3 shows slots 1, 3 and 4; mode 4 shows 3, 4, 5 and 6; mode 6 shows all six. bShow
        // applies only to the slots in use, and the others are forced hidden. Any other mode only
        // clears the slots and changes no visibility.
        switch (iMode)
        {
            case 3:
                {
                    if (mCombineItem_1 != null)
                    {
                        mCombineItem_1.SetVisible(bShow);
                    }
                    if (mCombineItem_3 != null)
                    {
                        mCombineItem_3.SetVisible(bShow);
                    }
                    if (mCombineItem_4 != null)
                    {
                        mCombineItem_4.SetVisible(bShow);
                    }

                    if (mCombineItem_2 != null)
                    {
                        mCombineItem_2.SetVisible(false);
                    }
                    if (mCombineItem_5 != null)
                    {
                        mCombineItem_5.SetVisible(false);
                    }
                    if (mCombineItem_6 != null)
                    {
                        mCombineItem_6.SetVisible(false);
                    }
                }
                break;
            case 4:
                {
                    if (mCombineItem_3 != null)
                    {
                        mCombineItem_3.SetVisible(bShow);
                    }
                    if (mCombineItem_4 != null)
                    {
                        mCombineItem_4.SetVisible(bShow);
                    }
                    if (mCombineItem_5 != null)
                    {
                        mCombineItem_5.SetVisible(bShow);
                    }
                    if (mCombineItem_6 != null)
                    {
                        mCombineItem_6.SetVisible(bShow);
                    }
                    if (mCombineItem_1 != null)
                    {
                        mCombineItem_1.SetVisible(false);
                    }
                    if (mCombineItem_2 != null)
                    {
                        mCombineItem_2.SetVisible(false);
                    }
                }
                break;
            case 6:
                {
                    if (mCombineItem_1 != null)
                    {
                        mCombineItem_1.SetVisible(bShow);
                    }
                    if (mCombineItem_2 != null)
                    {
                        mCombineItem_2.SetVisible(bShow);
                    }
                    if (mCombineItem_3 != null)
                    {
                        mCombineItem_3.SetVisible(bShow);
                    }
                    if (mCombineItem_4 != null)
                    {
                        mCombineItem_4.SetVisible(bShow);
                    }
                    if (mCombineItem_5 != null)
                    {
                        mCombineItem_5.SetVisible(bShow);
                    }
                    if (mCombineItem_6 != null)
                    {
                        mCombineItem_6.SetVisible(bShow);
                    }
                }
                break;
            default:
                break;
        }
    }

    private void InitCtrls()
    {
        // mInit is set only at the end, so if an earlier step throws, the next call repeats the
        // whole lookup.
        if (mInit)
        {
            return;
        }

        // Children are matched by exact GameObject name; if two children share a name, the later
        // one overwrites the earlier.
        UILabel[] labelCtrls = this.GetComponentsInChildren<UILabel>();
        foreach (UILabel lbl in labelCtrls)
        {
            if (lbl != null && lbl.name.CompareTo(mLabelName_GenObjectName) == 0)
            {
                mLabelGenObjectName = lbl;
            }
        }

        ODynamicImage[] imgCtrls = this.GetComponentsInChildren<ODynamicImage>();
        foreach (ODynamicImage dimg in imgCtrls)
        {
            if (dimg != null && dimg.name.CompareTo(mDynamicImageName_GenObject) == 0)
            {
                mDynImage_GenObject = dimg;
            }
        }

        OCombineItem[] arrCtrls = this.GetComponentsInChildren<OCombineItem>();
        foreach (OCombineItem item in arrCtrls)
        {
            if (item != null && item.name.CompareTo(CIName_1) == 0)
            {
                mCombineItem_1 = item;
            }
            if (item != null && item.name.CompareTo(CIName_2) == 0)
            {
                mCombineItem_2 = item;
            }
            if (item != null && item.name.CompareTo(CIName_3) == 0)
            {
                mCombineItem_3 = item;
            }
            if (item != null && item.name.CompareTo(CIName_4) == 0)
            {
                mCombineItem_4 = item;
            }
            if (item != null && item.name.CompareTo(CIName_5) == 0)
            {
                mCombineItem_5 = item;
            }
            if (item != null && item.name.CompareTo(CIName_6) == 0)
            {
                mCombineItem_6 = item;
            }
        }

        UISprite[] spriteCtrls = this.GetComponentsInChildren<UISprite>();
        foreach (UISprite btn in spriteCtrls)
        {
            if (btn != null)
            {
                if (btn.name.CompareTo(UISpriteName_ItemBorder_1) == 0)
                {
                    mSprite_ItemBorder_1 = btn;
                }
                else if (btn.name.CompareTo(UISpriteName_ItemBorder_2) == 0)
                {
                    mSprite_ItemBorder_2 = btn;
                }
                else if (btn.name.CompareTo(UISpriteName_ItemBorder_3) == 0)
                {
                    mSprite_ItemBorder_3 = btn;
                }
                else if (btn.name.CompareTo(UISpriteName_ItemBorder_4) == 0)
                {
                    mSprite_ItemBorder_4 = btn;
                }
            }
        }

        BoxCollider[] btnCtrls = this.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider btn in btnCtrls)
        {
            if (btn != null && btn.name.CompareTo(mCombinButtonName) == 0)
            {
                mCombinButton = btn;
            }
        }

        mCombinePreview = this.GetComponentInChildren<CombinePreviewController>();

        // Stays disabled until ChildButtonClicked gets a code below 52000, or SetVisible or
        // ChangeButtonBoxCollider enables it.
        mCombinButton.enabled = false;

        // GameObject.Find searches the whole scene and returns only active objects. A button
        // inactive at this point stays null for good, because mInit stops a second search, and the
        // later setters skip it.
        mButtonArrowLeft = GameObject.Find(UIButtonName_ArrowLeft);
        mButtonArrowRight = GameObject.Find(UIButtonName_ArrowRight);
        mButtonCombine_3H = GameObject.Find(UIButtonName_Combine_3H);
        mButtonCombine_4H = GameObject.Find(UIButtonName_Combine_4H);
        mButtonCombine_6H = GameObject.Find(UIButtonName_Combine_6H);

        mInit = true;
    }

    public void SetButtonCombineVisible(bool bVisible)
    {
        InitCtrls();

        if (mButtonCombine_3H != null)
        {
            mButtonCombine_3H.SetActive(bVisible);
        }

        if (mButtonCombine_4H != null)
        {
            mButtonCombine_4H.SetActive(bVisible);
        }

        if (mButtonCombine_6H != null)
        {
            mButtonCombine_6H.SetActive(bVisible);
        }
    }

    public void SetItemBorderVisible(bool bVisible)
    {
        InitCtrls();

        // Hides a border by setting alpha to 1 or 0 rather than deactivating it, so the sprite
        // objects stay active.
        if (mSprite_ItemBorder_1 != null)
        {
            mSprite_ItemBorder_1.alpha = bVisible ? 1 : 0;
        }

        if (mSprite_ItemBorder_2 != null)
        {
            mSprite_ItemBorder_2.alpha = bVisible ? 1 : 0;
        }

        if (mSprite_ItemBorder_3 != null)
        {
            mSprite_ItemBorder_3.alpha = bVisible ? 1 : 0;
        }

        if (mSprite_ItemBorder_4 != null)
        {
            mSprite_ItemBorder_4.alpha = bVisible ? 1 : 0;
        }
    }

    /// <summary>
    /// flag is a bit mask: bit 1 means the left arrow and bit 2 the right. So flag 3 affects both,
    /// 2 only the right, and 0 neither.
    /// </summary>
    public void SetArrowButtonVisible(int flag, bool bVisible)
    {
        InitCtrls();

        if ((flag & 1) == 1 && mButtonArrowLeft != null)
        {
            mButtonArrowLeft.SetActive(bVisible);
        }

        if ((flag & 2) == 2 && mButtonArrowRight != null)
        {
            mButtonArrowRight.SetActive(bVisible);
        }
    }

    /// <summary>
    /// Toggles all six slots whatever the mode, along with the name label's alpha and the preview
    /// image. It then sets the combine collider to the same state.
    /// </summary>
    public void SetVisible(bool visible)
    {
        InitCtrls();

        if (mCombineItem_1 != null)
        {
            mCombineItem_1.SetVisible(visible);
        }
        if (mCombineItem_2 != null)
        {
            mCombineItem_2.SetVisible(visible);
        }
        if (mCombineItem_3 != null)
        {
            mCombineItem_3.SetVisible(visible);
        }
        if (mCombineItem_4 != null)
        {
            mCombineItem_4.SetVisible(visible);
        }
        if (mCombineItem_5 != null)
        {
            mCombineItem_5.SetVisible(visible);
        }
        if (mCombineItem_6 != null)
        {
            mCombineItem_6.SetVisible(visible);
        }
        if (mLabelGenObjectName != null)
        {
            mLabelGenObjectName.alpha = visible ? 1 : 0;
        }
        if (mDynImage_GenObject != null)
        {
            mDynImage_GenObject.SetVisible(visible);
        }

        ChangeButtonBoxCollider(visible);
    }

    /// <summary>
    /// Only slot 1 has its count reset to 0.
    /// </summary>
    public void ResetCount()
    {
        InitCtrls();

        if (mCombineItem_1 != null)
        {
            mCombineItem_1.SetCount(0);
        }
    }

    public void SetItemData(String name, int index, String imgName, int count, int id, String itemName)
    {
        // Does not call InitCtrls, so it depends on an earlier setter having cached the widgets;
        // until then every field is null and skipped. Each call overwrites the preview name and
        // image.
        if (mLabelGenObjectName != null)
        {
            mLabelGenObjectName.text = name;
            mLabelGenObjectName.alpha = 1;
        }

        if (mDynImage_GenObject != null)
        {
            mDynImage_GenObject.SetTexture(imgName);
            mDynImage_GenObject.SetVisible(true);
        }

        if (mCombinePreview != null)
        {
            // Rounds the id down to a multiple of ten: 10234 gives 10230. C# % keeps the sign, so
            // -17 gives -10.
            mCombinePreview.CombineItemTID = id - id % 10;
        }

        // Index-to-slot routing: mode 3 sends 0,1,2 to slots 1,3,4; mode 4 sends 0..3 to 5,6,3,4;
        // mode 6 sends 0..5 to 1,5,6,3,4,2. Indices outside a mode's range change nothing.
        switch (mCombineMode)
        {
            case 3:
                {
                    if (index == 0 && mCombineItem_1 != null)
                    {
                        mCombineItem_1.UpdateData(imgName, count, id, itemName);
                    }
                    if (index == 1 && mCombineItem_3 != null)
                    {
                        mCombineItem_3.UpdateData(imgName, count, id, itemName);
                    }
                    if (index == 2 && mCombineItem_4 != null)
                    {
                        mCombineItem_4.UpdateData(imgName, count, id, itemName);
                    }
                }
                break;
            case 4:
                {
                    if (index == 0 && mCombineItem_5 != null)
                    {
                        mCombineItem_5.UpdateData(imgName, count, id, itemName);
                    }
                    if (index == 1 && mCombineItem_6 != null)
                    {
                        mCombineItem_6.UpdateData(imgName, count, id, itemName);
                    }
                    if (index == 2 && mCombineItem_3 != null)
                    {
                        mCombineItem_3.UpdateData(imgName, count, id, itemName);
                    }
                    if (index == 3 && mCombineItem_4 != null)
                    {
                        mCombineItem_4.UpdateData(imgName, count, id, itemName);
                    }
                }
                break;
            case 6:
                {
                    if (index == 0 && mCombineItem_1 != null)
                    {
                        mCombineItem_1.UpdateData(imgName, count, id, itemName);
                    }
                    if (index == 1 && mCombineItem_5 != null)
                    {
                        mCombineItem_5.UpdateData(imgName, count, id, itemName);
                    }
                    if (index == 2 && mCombineItem_6 != null)
                    {
                        mCombineItem_6.UpdateData(imgName, count, id, itemName);
                    }
                    if (index == 3 && mCombineItem_3 != null)
                    {
                        mCombineItem_3.UpdateData(imgName, count, id, itemName);
                    }
                    if (index == 4 && mCombineItem_4 != null)
                    {
                        mCombineItem_4.UpdateData(imgName, count, id, itemName);
                    }
                    if (index == 5 && mCombineItem_2 != null)
                    {
                        mCombineItem_2.UpdateData(imgName, count, id, itemName);
                    }
                }
                break;
        }

       
    }

    void ReSetSpringPanel()
    {
        // Sets RestPanelPosSwitch on the first child RestSpringPanelPos found; if there is none,
        // nothing happens.
        RestSpringPanelPos sp = this.GetComponentInChildren<RestSpringPanelPos>();
        if (sp != null)
        {
            sp.RestPanelPosSwitch = true;
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    public void ChangeButtonBoxCollider(bool bEnable)
    {
        mCombinButton.enabled = bEnable;
    }

    /// <summary>
    /// Public entry that sends a button code into ChildButtonClicked.
    /// </summary>
    public void RestCombineWindow(int index)
    {
        ChildButtonClicked(index);
    }

    public void ClearCombine()
    {
        mDynImage_GenObject.SetVisible(false);
    }

    void ChildButtonClicked(int index)
    {
        InitCtrls();

        // Any code below 52000 counts as an item selection and enables the combine collider; codes
        // from 52000 up act only for 52002 to 52004.
        if (index < 52000)
        {
            mCombinButton.enabled = true;

            AnimPanel animPanel = AnimPanel.GetActiveAnimPanel();
        }
        else
        {
            switch (index)
            {
                // The three cases differ only in the value raised: 52002 gives 1, 52003 gives 2
                // and 52004 gives 3. SetCombineMode(6, false) clears and hides all six slots
                // before subscribers hear the choice.
                case 52002:
                    mDynImage_GenObject.SetVisible(false);
                    mLabelGenObjectName.text = String.Empty;
                    ReSetSpringPanel();
                    mCombinButton.enabled = false;

                    SetCombineMode(6, false);

                    if (ButtonCanClicked())
                    {
                        if (EvnChooseType != null)
                        {
                            EvnChooseType.Invoke(1);
                        }
                    }
                    break;
                case 52003:
                    mDynImage_GenObject.SetVisible(false);
                    mLabelGenObjectName.text = String.Empty;
                    ReSetSpringPanel();
                    mCombinButton.enabled = false;

                    SetCombineMode(6, false);

                    if (ButtonCanClicked())
                    {
                        if (EvnChooseType != null)
                        {
                            EvnChooseType.Invoke(2);
                        }
                    }
                    break;
                case 52004:
                    mDynImage_GenObject.SetVisible(false);
                    mLabelGenObjectName.text = String.Empty;
                    ReSetSpringPanel();
                    mCombinButton.enabled = false;

                    SetCombineMode(6, false);

                    if (ButtonCanClicked())
                    {
                        if (EvnChooseType != null)
                        {
                            EvnChooseType.Invoke(3);
                        }
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// param 1 to 6 returns that slot's count. A missing slot or any other param returns 0, the
    /// same as an empty slot.
    /// </summary>
    public int GetConbinePieceCount(int param)
    {
        if (param == 1 && mCombineItem_1 != null)
        {
            return mCombineItem_1.GetCount();
        }
        else if (param == 2 && mCombineItem_2 != null)
        {
            return mCombineItem_2.GetCount();
        }
        else if (param == 3 && mCombineItem_3 != null)
        {
            return mCombineItem_3.GetCount();
        }
        else if (param == 4 && mCombineItem_4 != null)
        {
            return mCombineItem_4.GetCount();
        }
        else if (param == 5 && mCombineItem_5 != null)
        {
            return mCombineItem_5.GetCount();
        }
        else if (param == 6 && mCombineItem_6 != null)
        {
            return mCombineItem_6.GetCount();
        }
        return 0;
    }
}
