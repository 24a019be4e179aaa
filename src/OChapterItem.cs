/*
 * Displays a chapter entry whose two background sprites switch between active, locked and
 * completed images, and whose click area is a BoxCollider on a separate parent object. On its
 * first run, Init finds the caption label and both background sprites by child name and records
 * the parent collider's center and size. SetButtonEnable later uses that geometry if it has to add
 * a collider. Releasing a press reports taskChaperNum to NewTaskManager as the selected chapter.
 */
using System;
using UnityEngine;

public class OChapterItem : MonoBehaviour
{
    UILabel mLabel_Caption;

    public GameObject parent;
    UISlicedSprite mBackGroundLeft;
    UISlicedSprite mBackGroundRight;
    bool mInit = false;
    string mLabelName_Caption = "LabelChapItemCaption";
    Vector2 mBoxColliderSize = Vector2.zero;
    Vector2 mBoxColliderOffset = Vector2.zero;
    string mSpriteName_Background_Left = "BackgroundChapterLeft";
    string mSpriteName_Background_Right = "BackgroundChapterRight";
    /// <summary>
    /// SetStyle maps each value to one of the three image-name fields below.
    /// </summary>
    public enum ChapterItemType
    {
        CIT_Active,
        CIT_Locked,
        CIT_Complate,
    }
    /// <summary>
    /// Sprite names shown on both background halves. They are empty unless assigned from outside.
    /// </summary>
    public string ActiveImageName = string.Empty;
    public string LockedImageName  = string.Empty;
    public string ComplateImageName = string.Empty;

    /// <summary>
    /// Passed to NewTaskManager unchanged, including the default -1 when never set.
    /// </summary>
    public int taskChaperNum = -1;

    /// <summary>
    /// Once the caption is known, every call resets its colour to white. A caller's colour is
    /// therefore lost the next time SetStyle, SetCaption or SetButtonEnable runs. On the very first
    /// call the label is still null, so the colour is not touched.
    /// </summary>
    void Init()
    {
        if (mLabel_Caption != null)
        {
            mLabel_Caption.color = Color.white;
        }
        
        if (!mInit)
        {
            // The last matching child wins, and inactive children are not found.
            UILabel[] tLabels = GetComponentsInChildren<UILabel>();

            foreach (UILabel i in tLabels)
            {
                if (i != null && i.name.CompareTo(mLabelName_Caption) == 0)
                {
                    mLabel_Caption = i;
                }
            }

            UISlicedSprite[] tUISprites = GetComponentsInChildren<UISlicedSprite>();

            foreach (UISlicedSprite i in tUISprites)
            {
                if (i != null)
                {
                    if (i.name.CompareTo(mSpriteName_Background_Left) == 0)
                    {
                        mBackGroundLeft = i;
                    }

                    if (i.name.CompareTo(mSpriteName_Background_Right) == 0)
                    {
                        mBackGroundRight = i;
                    }
                }
            }

            // Only x and y are kept, so a collider added later gets z = 0 for both its center and
            // its size. If the parent had no collider at this point, the recorded size stays zero.
            if (parent != null)
            {
                BoxCollider tCollider = parent.GetComponent<BoxCollider>();
                if (tCollider != null)
                {
                    mBoxColliderOffset.x = tCollider.center.x;
                    mBoxColliderOffset.y = tCollider.center.y;
                    mBoxColliderSize.x = tCollider.size.x;
                    mBoxColliderSize.y = tCollider.size.y;
                }

            }
            mInit = true;
        }
    }

    /// <summary>
    /// All three defined styles give both halves the same sprite name and enable the button. A
    /// value outside the enum changes nothing.
    /// </summary>
    public void SetStyle(ChapterItemType type)
    {
        Init();

        switch (type)
        {
            case ChapterItemType.CIT_Active:
            {
                if (mBackGroundLeft != null)
                {
                    mBackGroundLeft.spriteName = ActiveImageName;
                }

                if (mBackGroundRight != null)
                {
                    mBackGroundRight.spriteName = ActiveImageName;
                }
                SetButtonEnable(true);
            }
            break;
            case ChapterItemType.CIT_Complate:
            {
                if (mBackGroundLeft != null)
                {
                    mBackGroundLeft.spriteName = ComplateImageName;
                }

                if (mBackGroundRight != null)
                {
                    mBackGroundRight.spriteName = ComplateImageName;
                }     
                SetButtonEnable(true);
            }
            break;
            case ChapterItemType.CIT_Locked:
            {
                if (mBackGroundLeft != null)
                {
                    mBackGroundLeft.spriteName = LockedImageName;
                }

                if (mBackGroundRight != null)
                {
                    mBackGroundRight.spriteName = LockedImageName;
                }

                SetButtonEnable(true);
            }
            break;
            default:
            {
            }
            break;
        }
    }

    public void SetCaption(string caption)
    {
        Init();

        if (mLabel_Caption != null)
        {
            mLabel_Caption.text = caption;
        }
    }

    /// <summary>
    /// Enabling adds a collider with the recorded geometry when none exists, or re-enables the
    /// existing one. Disabling only turns an existing collider off and never removes it. Without a
    /// parent, nothing happens.
    /// </summary>
    public void SetButtonEnable(bool bEnable)
    {
        Init();

        if (parent != null)
        {
            if (bEnable)
            {
                BoxCollider tCollider = parent.GetComponent<BoxCollider>();
                if (tCollider == null)
                {
                    BoxCollider tBoxCollider = (BoxCollider)parent.AddComponent(typeof(BoxCollider));

                    if (tBoxCollider != null)
                    {
                        tBoxCollider.center = mBoxColliderOffset;
                        tBoxCollider.size = mBoxColliderSize;
                    }
                }
                else
                {
                    tCollider.enabled = true;
                }
            }
            else
            {
                BoxCollider tCollider = parent.GetComponent<BoxCollider>();
                if (tCollider != null)
                {
                    tCollider.enabled = false;
                }
            }
        }
    }

	/// <summary>
	/// NGUI sends OnPress(true) on press and OnPress(false) on release, so the chapter is selected
	/// on release.
	/// </summary>
	void OnPress (bool bPress)
	{
		if(!bPress)
			NewTaskManager.GetInst().SetSelChaperItem(taskChaperNum);
	}
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
