/*
 * Drives one cell of an NGUI bag grid. It lazily finds its child labels, star display and dynamic
 * images by GameObject name, then lets callers set the name, level, stars, portrait and the select
 * and border highlights. Every setter calls Init first, so the setters work in any order and even
 * before Start. On release, OnPress raises the static EvnBagGridItemSelected event. For checkable
 * items it first compares the item's data with the static LastSelectItemFlag, which is shared by
 * every instance, and it unboxes the tag and data objects as ints there.
 */
using UnityEngine;
using Assets.Script;

public class OBagGridItem : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }



    //--------------
    // 功能：
    // 用于指示item在grid里的位置
    private object mTag;
    /// <summary>
    /// The tag is read back in OnPress and cast to int for UIPopupQueue.CurrentSelectHeroCardIndex,
    /// so a checkable item needs a boxed int here or its release throws.
    /// </summary>
    public object GetTag()
    {
        return mTag;
    }
    public void SetTag(object tag)
    {
        mTag = tag;
    }


    /// <summary>
    /// An opaque payload. For checkable items OnPress unboxes it as an int twice, to compare with
    /// LastSelectItemFlag and to fill UIPopupQueue.CurrentSelectHeroCardTag. It must then be a
    /// boxed int, not null.
    /// </summary>
    private object mObjectData = null;
    public object GetData()
    {
        return mObjectData;
    }
    public void SetData(object data)
    {
        mObjectData = data;
    }



    // 功能：
    // 触发事件
    public delegate void Delegate_BagGridItemClicked(int index, int data);
    public delegate void Delegate_BagGridItemSelected(OBagGridItem item);

    public static OBagGridItem.Delegate_BagGridItemClicked EvnBagGridItemClicked;
    /// <summary>
    /// This event is static, so a handler added here hears releases from every OBagGridItem, not
    /// just the items of one grid.
    /// </summary>
    public static OBagGridItem.Delegate_BagGridItemSelected EvnBagGridItemSelected;
    public bool Checkable = false;


    //文字控制
    private UILabel mLabel_RoleName = null;
    private UILabel mLabel_RoleLevel = null;
    /// <summary>
    /// Init matches these child names exactly (CompareTo == 0). If a child in the prefab has a
    /// different name, its field stays null and the matching setter silently does nothing.
    /// </summary>
    private string mLabelName_RoleName = "LabelRoleName";
    private string mLabelName_RoleLevel = "LabelRoleLevel";


    //图片控制
    private ODynamicImage mRoleImage = null;
    private ODynamicImage mSelectImage = null;
    private ODynamicImage mBorderImage = null;
    /// <summary>
    /// These are the exact child names for the three images. If several children share a name, the
    /// last one returned by GetComponentsInChildren wins.
    /// </summary>
    private string mDynamicImageName_RoleImage = "RoleImage";
    private string mDynamicImageName_SelectImage = "SelectImage";
    private string mDynamicImageName_BorderImage = "BoarderImage";

    /// <summary>
    /// Becomes true once Init has run. The lookups are never repeated, so children added later are
    /// not picked up.
    /// </summary>
    private bool mInit = false;
    private bool mChecked = false;
    /// <summary>
    /// Checked only shows or hides the select image. Unlike Selected, it leaves the border alone
    /// and raises no event.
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
            Init();
            if (mSelectImage != null)
            {
                if (mChecked == true)
                {
                    mSelectImage.SetVisible(true);
                }
                else
                {
                    mSelectImage.SetVisible(false);
                }
            }
        }

    }


    private OBagGrid mParentGrid = null;
    public OBagGrid Parent
    {
        get
        {
            return mParentGrid;
        }
    }
    public void SetParentGrid(OBagGrid parent)
    {
        mParentGrid = parent;
    }



    private bool mSelected = false;
    /// <summary>
    /// Shared by all instances, starting at -1, and holds the unboxed data of the most recently
    /// selected checkable item. Example: releasing an item whose data is 7 sets this to 7.
    /// Releasing that item again finds 7 == 7 and skips both the selection and the event.
    /// </summary>
    public static int LastSelectItemFlag = -1;
    /// <summary>
    /// Selected shows or hides the border and select images together, but only when a border image
    /// was found.
    /// </summary>
    public bool Selected
    {
        get
        {
            return mSelected;
        }
        set
        {
            mSelected = value;

            Init();
            if (mBorderImage != null)
            {
                if (mSelected == true)
                {
                    mBorderImage.SetVisible(true);
                    mSelectImage.SetVisible(true);
                }
                else
                {
                    mBorderImage.SetVisible(false);
                    mSelectImage.SetVisible(false);
                }
            }
        }

    }



    //初始化位置（因为不能向NGUI实例化Prefab时一样，不能确定mRoleImage，mSelectImage，mBorderImage，都哪个是哪个）
    private void Init()
    {
        // The early exit keeps the child searches to one pass per item, since every setter funnels
        // through here.
        if (mInit == true)
        {
            return;
        }


        // Labels are matched by name, not by position in the hierarchy. A label matching neither
        // name is ignored.
        UILabel[] labels = this.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in labels)
        {
            if (label != null && label.name.CompareTo(mLabelName_RoleName) == 0)
            {
                mLabel_RoleName = label;
            }
            if (label != null && label.name.CompareTo(mLabelName_RoleLevel) == 0)
            {
                mLabel_RoleLevel = label;
            }
        }


        // Takes the first OStarLevel in this object or its children. If there is none the field
        // stays null, and SetStarLevel then does nothing.
        mStarLevel = this.GetComponentInChildren<OStarLevel>();


        ODynamicImage[] images = this.GetComponentsInChildren<ODynamicImage>();
        foreach (ODynamicImage image in images)
        {
            if (image != null)
            {
                if (image.name.CompareTo(mDynamicImageName_RoleImage) == 0)
                {
                    mRoleImage = image;
                }
                if (image.name.CompareTo(mDynamicImageName_SelectImage) == 0)
                {
                    mSelectImage = image;
                }
                if (image.name.CompareTo(mDynamicImageName_BorderImage) == 0)
                {
                    mBorderImage = image;
                }
            }
        }

        // Marked done even when some children were not found. Those controls stay null for good,
        // and their setters become no-ops.
        mInit = true;
    }



    //设置显示镶嵌或者选择框
    public void SetBorderVisible(bool bVisible)
    {
        Init();

        // mSelected changes only when a border image exists. Without one, Selected can still read
        // false after this call. The select image is never touched here.
        if (mBorderImage != null)
        {
            mSelected = bVisible;

            mBorderImage.SetVisible(bVisible);
        }
    }


    //设置名字
    public void SetRoleName(string name)
    {
        Init();
        if (mLabel_RoleName != null)
        {
            mLabel_RoleName.text = name;
        }
    }


    public void SetRoleLevel(int level)
    {
        Init();

        if (mLabel_RoleLevel != null)
        {
            // The level is shown as plain decimal text, e.g. 12 becomes "12".
            mLabel_RoleLevel.text = System.Convert.ToString(level);
        }
    }



    private OStarLevel mStarLevel = null;
    public void SetStarLevel(int level)
    {
        Init();
        if (mStarLevel != null)
        {
            // The value is passed to OStarLevel.StarLevel unchanged; any range handling belongs to
            // that component.
            mStarLevel.StarLevel = level;
        }
    }



    public void SetRoleImage(string img)
    {

        Init();
        if (mRoleImage != null)
        {
            // img is passed through as a texture name for ODynamicImage to load.
            mRoleImage.SetTexture(img);
        }
    }





    // 功能：
    // 松开该item时，触发EvnBagGridItemSelected事件
    // 显示选择框
    private UnityEngine.Vector3 mLastClickedPos = UnityEngine.Vector3.zero;
    private float mValidButtonClickedLength = 0.2f;
    void OnPress(bool bPress)
    {
        // 新手引导中的高亮处理
        NewIntroMgr.GetInst().EndOneIntro(16, 4);

        // NGUI calls OnPress with true on press and false on release. Apart from the tutorial call
        // above, only the release does any work.
        if (bPress == false)
        {
            if (this.Checkable == true)
            {
                // This check stops the current item from being reselected. This method does not
                // clear the previously selected item's highlight.
                if (OBagGridItem.LastSelectItemFlag != (int)mObjectData)
                {
                    Selected = true;//标记我被选择了
                    OBagGridItem.LastSelectItemFlag = (int)mObjectData;

                    // The grid position and data are stored in UIPopupQueue before the event is
                    // raised, so handlers can read them.
                    UIPopupQueue.CurrentSelectHeroCardIndex = (int)mTag;
                    UIPopupQueue.CurrentSelectHeroCardTag = (int)mObjectData;

                    if (EvnBagGridItemSelected != null)
                    {
                        EvnBagGridItemSelected(this);
                    }
                }
                else
                {
                    ;
                }

            }
            else
            {
                // Non-checkable items raise the event on every release, with no repeat check and
                // no highlight change.
                if (EvnBagGridItemSelected != null)
                {
                    EvnBagGridItemSelected(this);
                }
            }
        }
    }


}
