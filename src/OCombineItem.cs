/*
 * One combine slot that shows an icon, a count and a name, with its parts found by child name and
 * updated by its container. InitCtrls looks up the sprites, labels and dynamic image once on first
 * use, and every public setter calls it first. UpdateData stores the id and count, and a release
 * click then passes them to the static EvnOnItemClicked handler, which all slots share.
 */
using UnityEngine;
using System;


public class OCombineItem : MonoBehaviour {

    private UISprite mSpriteItemImage;
    private UISprite mSpriteItemBack;
    private UISprite mSpriteItemNumBack;
    private UILabel mLabelCount;
    private UILabel mLabelItemName;
    private ODynamicImage mDynImgBck;

    /// <summary>
    /// Child object names that InitCtrls matches exactly; a part with another name stays unbound
    /// and its setter steps are skipped.
    /// </summary>
    private string mSpriteName_ItemImage = "Sprite_CombineItem_Icon";
    private string mSpriteName_ItemBack = "SpriteBack";
    private string mSpriteName_ItemNumBack = "SpriteNumBack";
    private string mLableName_Count = "Label";
    private string mLableName_ItemName = "CombineItemName";
    private string mDynImageName_Back = "DynamicImg_Icon";

    public delegate void Delegate_CombineItem_Clicked(int bindID, int count);

    private int mCombineMode = -1;

    /// <summary>
    /// Static, so one handler serves every slot and assigning it replaces any earlier handler.
    /// </summary>
    public static Delegate_CombineItem_Clicked EvnOnItemClicked = null;

    private bool mInit = false;
    private bool mVisible = false;
    /// <summary>
    /// A count of -1 means an empty slot: the label is blanked, but -1 is still what a click
    /// reports.
    /// </summary>
    private int mCount = 0;
    private int mItemID = -1;

    private void InitCtrls()
    {
        if (!this.mInit)
        {
            UISprite[] sprites = this.GetComponentsInChildren<UISprite>();
            foreach (UISprite _sp in sprites)
            {
                if ((_sp != null) && (_sp.name.CompareTo(this.mSpriteName_ItemImage) == 0))
                {
                    mSpriteItemImage = _sp;
                }
                if ((_sp != null) && (_sp.name.CompareTo(this.mSpriteName_ItemBack) == 0))
                {
                    mSpriteItemBack = _sp;
                }
                if ((_sp != null) && (_sp.name.CompareTo(this.mSpriteName_ItemNumBack) == 0))
                {
                    mSpriteItemNumBack = _sp;
                }
            }

            UILabel[] labels = this.GetComponentsInChildren<UILabel>();
            foreach (UILabel label in labels)
            {
                if ((label != null) && (label.name.CompareTo(this.mLableName_Count) == 0))
                {
                    mLabelCount = label;
                }
                if ((label != null) && (label.name.CompareTo(this.mLableName_ItemName) == 0))
                {
                    mLabelItemName = label;
                }
            }

            ODynamicImage[] images = this.GetComponentsInChildren<ODynamicImage>();
            foreach (ODynamicImage _image in images)
            {
                if ((_image != null) && (_image.name.CompareTo(this.mDynImageName_Back) == 0))
                {
                    mDynImgBck = _image;
                }
            }

            this.mInit = true;
        }
    }

    /// <summary>
    /// Empties the slot: count -1 blanks the label, the name is cleared and the icon texture is set
    /// from the resource manager's image lookup.
    /// </summary>
    public void ClearCombineItem()
    {
        this.InitCtrls();

        this.SetCount(-1);

        if (this.mLabelItemName != null)
        {
            this.mLabelItemName.text = string.Empty;
        }

        this.mDynImgBck.SetTexture(OldResourcesManger.GetInst().GetImageName(1, true));

    }

    /// <summary>
    /// Visible restores full alpha and a white tint; hidden makes the labels and back sprites
    /// transparent. The dynamic image follows bVisible at the end in both cases.
    /// </summary>
    public void SetVisible(bool bVisible)
    {
        this.InitCtrls();
        this.mVisible = bVisible;

        if (this.mVisible)
        {
            if (this.mSpriteItemImage != null)
            {
                this.mSpriteItemImage.alpha = 1;
            }
            if (this.mLabelCount != null)
            {
                this.mLabelCount.alpha = 1;
            }
            if (this.mLabelItemName != null)
            {
                this.mLabelItemName.alpha = 1;
            }
            if (this.mSpriteItemBack != null)
            {
                this.mSpriteItemBack.color = new Color(1f, 1f, 1f, 1f);
            }
            if (this.mSpriteItemNumBack != null)
            {
                this.mSpriteItemNumBack.color = new Color(1f, 1f, 1f, 1f);
            }
           
        }
        else
        {
            if (this.mDynImgBck != null)
            {
                this.mDynImgBck.SetVisible(false);
            }
            if (this.mLabelCount != null)
            {
                this.mLabelCount.alpha = 0;
            }
            if (this.mLabelItemName != null)
            {
                this.mLabelItemName.alpha = 0;
            }
            if (this.mSpriteItemBack != null)
            {
                this.mSpriteItemBack.color = new Color(0, 0, 0, 0);
            }
            if (this.mSpriteItemNumBack != null)
            {
                this.mSpriteItemNumBack.color = new Color(0, 0, 0, 0);
            }
        }

        if (this.mDynImgBck != null)
        {
            this.mDynImgBck.SetVisible(bVisible);
        }

    }

    /// <summary>
    /// -1 shows an empty label; any other number, including 0 or negatives, is shown as text.
    /// </summary>
    public void SetCount(int count)
    {
        this.InitCtrls();

        if (this.mLabelCount != null)
        {
            if (count == -1)
            {
                this.mLabelCount.text = string.Empty;
            }
            else
            {
                this.mLabelCount.text = Convert.ToString(count);
            }
        }

        mCount = count;
    }

    /// <summary>
    /// Replaces the icon, count and name in one call and records the id for clicks; the count label
    /// follows the same rule as SetCount.
    /// </summary>
    public void UpdateData(string imgName,
                            int count,
                            int id,
                            string itemName)
    {
        this.InitCtrls();

        if (this.mDynImgBck != null)
        {
            this.mDynImgBck.SetTexture(imgName);
        }

        if (this.mLabelCount != null)
        {
            if (count == -1)
            {
                this.mLabelCount.text = string.Empty;
            }
            else
            {
                this.mLabelCount.text = Convert.ToString(count);
            }
        }

        if (this.mLabelItemName != null)
        {
            this.mLabelItemName.text = itemName;
        }

        this.mCount = count;
        this.mItemID = id;
    }

    public int GetCount()
    {
        return this.mCount;
    }

    /// <summary>
    /// Fires on release, once per click; id stays -1 until UpdateData runs.
    /// </summary>
    void OnPress(bool bPress)
    {
        if (!bPress && EvnOnItemClicked != null)
        {
            EvnOnItemClicked(this.mItemID, this.mCount);
        }

    }




	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

}
