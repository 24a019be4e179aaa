/*
 * Shows one bag slot (name, strength level, stars, portrait, active marker and check mark) using
 * child NGUI widgets found by name, and keeps the card data that belongs to it. RefreshData copies
 * an OHeroBagItemInfo into the item through the property setters, which update the widgets as they
 * store each value. Hide resets the slot to its empty look. Releasing the item raises the static
 * EvnBagItemClicked event. If the item is checkable and its parent OGrid allows it, the release
 * also flips the checked state and raises the per-instance EvnBagItemCheckedChanged.
 */
using System;
using UnityEngine;

public class OBagItem : MonoBehaviour
{
    public BagItemType type = BagItemType.BIT_Unknown;
    //是否是有效物品？
    private bool mUsed = false;
    private int mCardLevel = 0;
    private long mCardExp = 0;
    private int mCardID = 0;
    public delegate void Delegate_BagItem_CheckedChenaged(OBagItem item);
    /// <summary>
    /// A per-instance event, so listeners subscribe to each item separately. It fires only from
    /// OnPress, never when Checked is set in code.
    /// </summary>
    public event Delegate_BagItem_CheckedChenaged EvnBagItemCheckedChanged = null;
    public int Slot = -1;
    //动态Flag备用，编辑器下将可见，放置到Item上将作为类似店铺的“新品出售”标志
    public int Flag = -1;
    private bool mCheckable = false;
    private bool mChecked = false;
    public delegate void Delegate_BagItem_Clicked(OBagItem item);
    /// <summary>
    /// Static, so there is one handler list for every bag item. It fires on every release, whether
    /// or not the item is checkable.
    /// </summary>
    public static event Delegate_BagItem_Clicked EvnBagItemClicked = null;
    private ODynamicImage mDynamicImage = null;
    private ODynamicImage mDynamicActiveImage = null;
    private UILabel mLabelName = null;
    private UILabel mLabelStrengthLevel = null;
    private UISprite mImageBackground = null;
    private UISprite mImageCheckable = null;

    private OGrid mParentBag = null;

    public bool TestMode = true;
    public string testName = string.Empty;
    public string testImageName = string.Empty;
    public int testStrengthLevel = 1;
    public int testStarLevel = 1;

    /// <summary>
    /// Assigns through the property setters, so the same widget updates run as for any later
    /// change.
    /// </summary>
    public OBagItem(string name, string backgroundName, int strengthLevel, int starLevel)
    {
        Name = name;
        ImageName = backgroundName;
        StrengthLevel = strengthLevel;
        StarLevel = starLevel;
    }

    private string mName = string.Empty;
    public string Name
    {
        get
        {
            return mName;
        }
        set
        {
            mName = value;
            // Widgets are looked up on demand, so setting Name before Awake still reaches the
            // label.
            if (mLabelName == null)
            {
                InitControls();
            }
            // If the label is still missing, the NullReferenceException is swallowed. mUsed then
            // keeps its previous value, because the assignment below is skipped.
            try
            {
                mLabelName.text = mName;

                // An item counts as used exactly when it shows a non-empty name.
                if (!string.IsNullOrEmpty(mName))
                {
                    mUsed = true;
                }
                else
                {
                    mUsed = false;
                }
            }
            catch
            {

            }

        }
    }

    private int mStrengthLevel = -1;
    public int StrengthLevel
    {
        get
        {
            return mStrengthLevel;
        }
        set
        {
            mStrengthLevel = value;
            if (mLabelStrengthLevel == null)
            {
                InitControls();
            }
            try
            {
                mLabelStrengthLevel.text = System.Convert.ToString(mStrengthLevel);

                // -1 marks an unknown strength. A value of 5 shows "5", while -1 first writes "-1"
                // and then blanks the label.
                if (mStrengthLevel == (-1))
                {
                    mLabelStrengthLevel.text = string.Empty;
                }
            }
            catch
            {

            }
        }
    }

    private int mStarLevel = 1;
    public int StarLevel
    {
        get
        {
            return mStarLevel;
        }
        set
        {
            mStarLevel = value;

            // No widget lookup happens here. The value reaches any OStarLevel on this object or
            // its children through Unity's BroadcastMessage, using the method name held in
            // OStarLevel.FN_StarLevel_Changed.
            BroadcastMessage(OStarLevel.FN_StarLevel_Changed, mStarLevel);
        }
    }

    public bool IsUsed()
    {
        return mUsed;
    }

    private string mImgName = string.Empty;
    public string ImageName
    {
        get
        {
            return mImgName;
        }
        set
        {
            mImgName = value;

            // Only a missing background sprite triggers InitControls. The portrait is searched for
            // separately below.
            if (mImageBackground == null)
            {
                InitControls();
            }
            try
            {
                // The portrait is cached after the first hit. While no child is named
                // Image_BagItem_Hero, the search repeats on every set and no texture is applied.
                if (mDynamicImage == null)
                {
                    ODynamicImage[] odImage = this.GetComponentsInChildren<ODynamicImage>();
                    foreach (ODynamicImage od in odImage)
                    {
                        if (od != null && od.name.CompareTo("Image_BagItem_Hero") == 0)
                        {
                            mDynamicImage = od;
                        }
                    }
                }
                if (mDynamicImage != null)
                {
                    mDynamicImage.SetTexture(mImgName);
                }

            }
            catch
            {

            }
        }
    }

    public void SetActive(bool active)
    {
        // A lazy lookup like the one in ImageName. Without a child named Image_BagItem_Active,
        // SetActive has no effect, and the search repeats on each call.
        if (mDynamicActiveImage == null)
        {
            ODynamicImage[] odImage = this.GetComponentsInChildren<ODynamicImage>();
            foreach (ODynamicImage od in odImage)
            {
                if (od != null && od.name.CompareTo("Image_BagItem_Active") == 0)
                {
                    mDynamicActiveImage = od;
                }
            }
        }
        if (mDynamicActiveImage != null)
        {
            mDynamicActiveImage.SetVisible(active);
        }
    }
    private int mItemIndex = -1;
    public int ItemIndex
    {
        get
        {
            return mItemIndex;
        }
        set
        {
            mItemIndex = value;
        }
    }
    public int CardLevel
    {
        get
        {
            return mCardLevel;
        }
        set
        {
            mCardLevel = value;
        }
    }
    public long CardExp
    {
        get
        {
            return mCardExp;
        }
        set
        {
            mCardExp = value;
        }
    }
    public int CardID
    {
        get
        {
            return mCardID;
        }
        set
        {
            mCardID = value;
        }

    }

    /// <summary>
    /// Setting Checked in code only updates the check mark. It raises no event and ignores both
    /// mCheckable and the parent's CanCheckNewItem.
    /// </summary>
    public bool Checked
    {
        get
        {
            return mChecked;
        }
        set
        {
            mChecked = value;

            // The check mark is hidden by setting its alpha to 0 rather than by deactivating it.
            if (mImageCheckable != null)
            {
                if (mChecked)
                {
                    mImageCheckable.alpha = 1.0f;
                }
                else
                {
                    mImageCheckable.alpha = 0.0f;
                }
            }
        }
    }

    public void SetParentBag(OGrid parentBag)
    {
        mParentBag = parentBag;
    }

    public OGrid GetParentBag()
    {
        return mParentBag;
    }

    /// <summary>
    /// This only allows toggling on release; the current checked state is left unchanged.
    /// </summary>
    public void SetCheckable(bool bEnable)
    {
        mCheckable = bEnable;
    }

    /// <summary>
    /// Awake resolves the widgets early, but the setters also retry InitControls, so calls made
    /// before Awake still find them.
    /// </summary>
    void Awake()
    {
        InitControls();
    }
    // Use this for initialization
    void Start()
    {

    }


    //--------------
    // 松开item时，发送EvnBagItemClicked事件
    // checkable的item切换checked状态
    void OnPress(bool bPress)
    {
        // Only the release acts, and the click event goes out before any check toggle.
        if (bPress == false)
        {
            if (EvnBagItemClicked != null)
            {
                EvnBagItemClicked(this);
            }
            // CanCheckNewItem gates every toggle. While the parent returns false, tapping cannot
            // uncheck the item either.
            if (mCheckable == true && mParentBag != null && mParentBag.CanCheckNewItem() == true)
            {
                mChecked = !mChecked;

                // Listeners run after mChecked flips but before the check mark's alpha is updated.
                if (EvnBagItemCheckedChanged != null)
                {
                    EvnBagItemCheckedChanged(this);
                }
                if (mImageCheckable != null)
                {
                    if (mChecked)
                    {
                        mImageCheckable.alpha = 1.0f;
                    }
                    else
                    {
                        mImageCheckable.alpha = 0.0f;
                    }
                }
            }
        }
        else
        {

        }
    }

    /// <summary>
    /// Clears through the setters so the widgets blank out: empty portrait and name, strength -1
    /// for an empty label, and stars 0.
    /// </summary>
    public void Hide()
    {
        ImageName = string.Empty;
        Name = string.Empty;
        StrengthLevel = (-1);
        StarLevel = 0;
        // Set directly, so IsUsed is false even when the name label was missing and the Name
        // setter skipped its update.
        mUsed = false;
    }

    //**刷新背包内的数据（物理位置，Label，图片）

    public void RefreshData(OGridItemInfoBase data)
    {
        // data must be an OHeroBagItemInfo. Anything else gives null here, and the next line then
        // throws.
        OHeroBagItemInfo info = data as OHeroBagItemInfo;
        // Name goes first so IsUsed tracks the new name. The last four fields are plain storage
        // with no display.
        this.Name = info.Name;
        ImageName = info.Image;
        StrengthLevel = info.StrengthLevel;
        StarLevel = info.StarLevel;
        ItemIndex = info.BagIndex;
        this.type = info.Type;
        CardLevel = info.CardLevel;
        CardExp = info.CardExp;
        CardID = info.CardID;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void InitControls()
    {
        // Controls are matched by exact GameObject name. With duplicate names, the last child
        // found wins.
        UILabel[] labels = this.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in labels)
        {
            if (label != null)
            {
                if (label.name.CompareTo("Label_BagItem_Name") == 0)
                {
                    mLabelName = label;
                }
                else if (label.name.CompareTo("Label_BagItem_StrengthLevel") == 0)
                {
                    mLabelStrengthLevel = label;
                }
            }
        }
        UISprite[] sprites = this.GetComponentsInChildren<UISprite>();
        foreach (UISprite sprite in sprites)
        {
            if (sprite != null)
            {
                if (sprite.name.CompareTo("Sprite_BagItem_Background") == 0)
                {
                    mImageBackground = sprite;
                }
                if (sprite.name.CompareTo("Sprite_BagItem_Checkable") == 0)
                {
                    mImageCheckable = sprite;
                    // The check mark is hidden each time this runs, whatever mChecked holds.
                    mImageCheckable.alpha = 0.0f;

                }
            }
        }
    }

}
