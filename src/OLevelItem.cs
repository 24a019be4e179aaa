/*
 * Shows one level cell. It finds its child sprites, labels and state objects by name once; setters
 * then write title, story, cost, progress and index text into them and switch which state object
 * is visible. Init runs lazily at the top of the setters, so they work on a freshly cloned object
 * before its Start. SetEnable picks the enabled or disabled background and, when enabled, adds a
 * box collider to ItemParent from the cached size. ChildButtonClicked raises EvnItemPressed with
 * LevelIndex + 1.
 */
using System;
using UnityEngine;

public class OLevelItem : IgnoreTimeScale
{
    /// <summary>
    /// Values 1, 2 and 4; Unknown follows as 5 and is ignored by SetState.
    /// </summary>
    public enum LevelState
    { 
        LS_Active       =1,
        LS_Complate     =2,
        LS_Locked       =4,
        Unknown

    }


    public GameObject ItemParent;

    /// <summary>
    /// Set by OGrid.SetLevelItem to the cell index; -1 until then.
    /// </summary>
    public int LevelIndex = -1;

    /// <summary>
    /// Per-index backgrounds; SetIndex copies the one matching index 1 to 7 into
    /// EnableBackgroundImage.
    /// </summary>
    public string EnableBackgroundImage1 = string.Empty;
    public string EnableBackgroundImage2 = string.Empty;
    public string EnableBackgroundImage3 = string.Empty;
    public string EnableBackgroundImage4 = string.Empty;
    public string EnableBackgroundImage5 = string.Empty;
    public string EnableBackgroundImage6 = string.Empty;
    public string EnableBackgroundImage7 = string.Empty;
    public string EnableBackgroundImage = string.Empty;
    /// <summary>
    /// Used by SetEnable(false) for both background sprites.
    /// </summary>
    public string DisableBackgroundImage = string.Empty;
    public delegate void DelegateLevelItemOnPressed(int index);
    /// <summary>
    /// 按下后的委托
    /// </summary>
    public event DelegateLevelItemOnPressed EvnItemPressed;

    UIFilledSprite mSpriteBackground;
    UIFilledSprite mSpriteBackground2;
    
    UILabel mLabelLevelIndex;
    UILabel mLabelLevelTitle;
    UILabel mLabelLevelStory;
    UILabel mLabelLevelProgress;
    UILabel mLabelLevelCostTitle_Active;
    UILabel mLabelLevelCostTitle_Complate;
    UILabel mLabelLevelCostTitle_Lock;
    UILabel mLabelLevelCostValue_Active;
    UILabel mLabelLevelCostValue_Complate;
    UILabel mLabelLevelCostValue_Lock;
    UILabel mLabelLevelName_Active;
    UILabel mLabelLevelName_Complate;
    UILabel mLabelLevelName_Lock;
    UILabel mLabelLevelStory_Active;
    UILabel mLabelLevelStory_Complate;
    UILabel mLabelLevelStory_Lock;

    /// <summary>
    /// State objects; after SetState at most one of them is active.
    /// </summary>
    GameObject gItemNotfinal;
    GameObject gItemDoing;
    GameObject gItemComplete;

    string mSpriteName_Background = "Background";//背景贴图的名称
    string mSpriteName_Background2 = "Background2";//背景贴图的名称
    string sStateItemNotfinal = "StateItemNotfinal";
    string sStateItemDoing = "StateItemDoing";
    string sStateItemComplete = "StateItemComplete";


    string mLabelName_LevelIndex = "LabelLevelIndex";//关卡索引的名称
    string mLabelName_LevelTitle = "LabelLevelName";//关卡名称
    string mLabelName_LevelStory = "LabelLevelStory";//条节的名称
    string mLabelName_LevelProgress = "LabelLevelProgress";//关卡进度
    string mLabelName_LevelCost_Active = "LabelLevelCost_Active";
    string mLabelName_LevelCost_Complate = "LabelLevelCost_Complate";
    string mLabelName_LevelCost_Lock = "LabelLevelCost_Lock";
    string mLabelName_LevelName_Active = "LabelLevelName_Active";
    string mLabelName_LevelName_Complate = "LabelLevelName_Complate";
    string mLabelName_LevelName_Lock = "LabelLevelName_Lock";
    string mLabelName_LevelStory_Active = "LabelLevelStory_Active";
    string mLabelName_LevelStory_Complate = "LabelLevelStory_Complate";
    string mLabelName_LevelStory_Lock = "LabelLevelStory_Lock";
    /// <summary>
    /// Box collider center and size (x and y only), cached by Start and DeleteBoxCollider and
    /// reused by AddBoxCollider.
    /// </summary>
    Vector2 mBoxColliderSize = Vector2.zero;
    Vector2 mBoxColliderPos = Vector2.zero;

    bool mInit = false;

    #region UI Callback Function
    // Use this for initialization
    void Start()
    {
        // Reads this object's own collider, while AddBoxCollider adds the copy to ItemParent.
        BoxCollider mBoxCollider = GetComponent<BoxCollider>();
        if (mBoxCollider != null)
        {
            mBoxColliderSize = new Vector2(mBoxCollider.size.x, mBoxCollider.size.y);
            mBoxColliderPos = new Vector2(mBoxCollider.center.x, mBoxCollider.center.y);
        }
    }
    #endregion

  

	// Update is called once per frame
	void Update () 
    {
	}

    void Init()
    {
        // Runs its search once; children added later are not found. If two children share a name,
        // the last one visited is kept.
        if (!mInit)
        {
            UIFilledSprite[] mSprites = GetComponentsInChildren<UIFilledSprite>();
            foreach (UIFilledSprite sp in mSprites)
            {
                if (sp != null)
                {
                    if (sp.name.CompareTo(mSpriteName_Background) == 0)
                    {
                        mSpriteBackground = sp;
                    }

                    if (sp.name.CompareTo(mSpriteName_Background2) == 0)
                    {
                        mSpriteBackground2 = sp;
                    }
                }
            }

            // Every component of every child is visited, so an object with several components
            // matches several times with the same result.
            Component[] mComponents = gameObject.GetComponentsInChildren<Component>();
            foreach (Component sp in mComponents)
            {
                if (sp != null)
                {
                    if (sp.gameObject.name.CompareTo(sStateItemDoing) == 0)
                    {
                        gItemDoing = sp.gameObject;
                    }

                    if (sp.gameObject.name.CompareTo(sStateItemNotfinal) == 0)
                    {
                        gItemNotfinal = sp.gameObject;
                    }

                    if (sp.gameObject.name.CompareTo(sStateItemComplete) == 0)
                    {
                        gItemComplete = sp.gameObject;
                    }
                }
            }

            //UIStrings loop
            UILabel[] mLabels = GetComponentsInChildren<UILabel>();
            foreach (UILabel sp in mLabels)
            {
                if (sp != null)
                {
                    if (sp.name.CompareTo(mLabelName_LevelIndex) == 0)
                    {
                        mLabelLevelIndex = sp;
                    }

                    if (sp.name.CompareTo(mLabelName_LevelTitle) == 0)
                    {
                        mLabelLevelTitle = sp;
                    }

                    if (sp.name.CompareTo(mLabelName_LevelStory) == 0)
                    {
                        mLabelLevelStory = sp;
                    }

                    if (sp.name.CompareTo(mLabelName_LevelProgress) == 0)
                    {
                        mLabelLevelProgress = sp;
                    }

                    // The cost label names fill the CostValue fields.
                    if (sp.name.CompareTo(mLabelName_LevelCost_Active) == 0)
                    {
                        mLabelLevelCostValue_Active = sp;
                    }

                    if (sp.name.CompareTo(mLabelName_LevelCost_Complate) == 0)
                    {
                        mLabelLevelCostValue_Complate = sp;
                    }

                    if (sp.name.CompareTo(mLabelName_LevelCost_Lock) == 0)
                    {
                        mLabelLevelCostValue_Lock = sp;
                    }

                    if (sp.name.CompareTo(mLabelName_LevelName_Active) == 0)
                    {
                        mLabelLevelName_Active = sp;
                    }

                    if (sp.name.CompareTo(mLabelName_LevelName_Complate) == 0)
                    {
                        mLabelLevelName_Complate = sp;
                    }

                    if (sp.name.CompareTo(mLabelName_LevelName_Lock) == 0)
                    {
                        mLabelLevelName_Lock = sp;
                    }

                    if (sp.name.CompareTo(mLabelName_LevelStory_Active) == 0)
                    {
                        mLabelLevelStory_Active = sp;
                    }

                    if (sp.name.CompareTo(mLabelName_LevelStory_Complate) == 0)
                    {
                        mLabelLevelStory_Complate = sp;
                    }

                    if (sp.name.CompareTo(mLabelName_LevelStory_Lock) == 0)
                    {
                        mLabelLevelStory_Lock = sp;
                    }
                }
            }


            mInit = true;
        }
    }

    public void SetState(LevelState state)
    {
        // Unknown leaves the current display untouched.
        if (state == LevelState.Unknown)
        {
            return;
        }

        Init();

        // All three are hidden first, then one is shown. Example: LS_Locked shows only
        // gItemNotfinal; missing children are skipped.
        if (gItemDoing != null)
        {
            gItemDoing.SetActive(false);
        }

        if (gItemComplete != null)
        {
            gItemComplete.SetActive(false);
        }

        if (gItemNotfinal != null)
        {
            gItemNotfinal.SetActive(false);
        }

        switch (state)
        {
            case LevelState.LS_Active:
                if (gItemDoing != null)
                {
                    gItemDoing.SetActive(true);
                }
                break;
            case LevelState.LS_Complate:
                if (gItemComplete != null)
                {
                    gItemComplete.SetActive(true);
                }
                break;
            case LevelState.LS_Locked:
                if (gItemNotfinal != null)
                {
                    gItemNotfinal.SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    /// Only the four general labels are recoloured; the per-state name, story and cost labels keep
    /// their colours.
    /// </summary>
    public void ChangeAllLebelColors(Color color)
    {
        Init();

        if (mLabelLevelIndex != null)
        {
            mLabelLevelIndex.color = color;
        }

        if (mLabelLevelTitle != null)
        {
            mLabelLevelTitle.color = color;
        }

        if (mLabelLevelProgress != null)
        {
            mLabelLevelProgress.color = color;
        }

        if (mLabelLevelStory != null)
        {
            mLabelLevelStory.color = color;
        }
    }

    void AddBoxCollider()
    {
        if (ItemParent != null)
        {
            // Vector2 converts to Vector3 with z = 0, so the new collider's center and size have
            // zero z.
            BoxCollider mBoxCollider = ItemParent.AddComponent<BoxCollider>();
            if (mBoxCollider != null)
            {
                mBoxCollider.center = mBoxColliderPos;
                mBoxCollider.size = mBoxColliderSize;
            }
        }
    }

    void DeleteBoxCollider()
    {
        if ( ItemParent != null )
        {
            BoxCollider mBoxCollider = ItemParent.GetComponent<BoxCollider>();
            if (mBoxCollider != null)
            {
                // Caching before destroying lets a later AddBoxCollider restore the same box.
                mBoxColliderPos = mBoxCollider.center;
                mBoxColliderSize = mBoxCollider.size;
                GameObject.DestroyObject(mBoxCollider);
            }
        }
    }

    public void SetIndex(int index)
    {
        Init();

        if (mLabelLevelIndex != null)
        {
            // The label is 1-based: cell 0 shows "1".
            mLabelLevelIndex.text = Convert.ToString(index + 1);

        }
        // Example: index 3 picks EnableBackgroundImage3; index 0 or above 7 keeps the previous
        // value. This must run before SetEnable, as in OGrid.SetLevelItem, for the right
        // background to be used.
        if (index == 1)
        {
            EnableBackgroundImage = EnableBackgroundImage1;
        }
        if (index == 2)
        {
            EnableBackgroundImage = EnableBackgroundImage2;
        }
        if (index ==3)
        {
            EnableBackgroundImage = EnableBackgroundImage3;
        }
        if (index ==4)
        {
            EnableBackgroundImage = EnableBackgroundImage4;
        }
        if (index == 5)
        {
            EnableBackgroundImage = EnableBackgroundImage5;
        }
        if (index == 6)
        {
            EnableBackgroundImage = EnableBackgroundImage6;
        }
        if (index == 7)
        {
            EnableBackgroundImage = EnableBackgroundImage7;
        }
    }

    public void SetTitle(string title)
    {
        Init();

        if (mLabelLevelTitle!= null)
        {
            mLabelLevelTitle.text = title;

        }

        // The same title goes to the general label and to all three per-state name labels.
        if (mLabelLevelName_Complate!=null)
        {
            mLabelLevelName_Complate.text = title;
        }

        if (mLabelLevelName_Lock!=null)
        {
            mLabelLevelName_Lock.text = title;
        }

        if (mLabelLevelName_Active!=null)
        {
            mLabelLevelName_Active.text = title;
        }
    }

    public void SetStory(string story)
    {
        Init();

        // The story passes through GameHelper.GetSortString with 30 and "..." once, and the result
        // goes to all four story labels.
        story = SanGuo.Common.GameHelper.GetSortString(story, 30, "...");

        if (mLabelLevelStory != null)
        {
            mLabelLevelStory.text = story;

        }
        if (mLabelLevelStory_Complate!=null)
        {
            mLabelLevelStory_Complate.text = story;
        }

        if (mLabelLevelStory_Lock!=null)
        {
            mLabelLevelStory_Lock.text = story;
        }

        if (mLabelLevelStory_Active!=null)
        {
            mLabelLevelStory_Active.text = story;
        }
    }

    public void SetCostAp(int iCostAp)
    {
        Init();

        // The same cost text goes to the active, complete and locked cost labels.
        if (mLabelLevelCostValue_Active != null)
        {
            mLabelLevelCostValue_Active.text = Convert.ToString(iCostAp);

        }

        if (mLabelLevelCostValue_Complate!=null)
        {
            mLabelLevelCostValue_Complate.text = Convert.ToString(iCostAp);
        }

        if (mLabelLevelCostValue_Lock!=null)
        {
            mLabelLevelCostValue_Lock.text = Convert.ToString(iCostAp);
        }

    }

    public void SetProgress(int current, int total)
    {
        Init();

        if (mLabelLevelProgress != null)
        {
            // Example: current 2, total 5 shows "2/5".
            mLabelLevelProgress.text = Convert.ToString(current) + "/" + Convert.ToString(total);
        }
    }

    public void SetEnable(bool enable)
    {
        Init();

        // Both backgrounds get the same choice, and the second is set only when the first was
        // found.
        if (mSpriteBackground != null)
        {
            mSpriteBackground.spriteName = enable ? EnableBackgroundImage : DisableBackgroundImage;
            mSpriteBackground2.spriteName = enable ? EnableBackgroundImage : DisableBackgroundImage;
        }

        // Disabling adds no collider and removes none.
        if (enable)
        {
            AddBoxCollider();
        }
    }

    public void PlayCompaleteAnim()
    { 
    }
    
    void ChildButtonClicked(int index)
    {
        // Only id 35000 raises the event. Example: LevelIndex 0 sends 1 to the handler.
        switch (index)
        {
            case 35000: //简介 .
                if (EvnItemPressed != null)
                {
                    EvnItemPressed(LevelIndex + 1);
                }
                break;
        }
    }
}
