/*
 * Displays one player's row in a selection list: name, level, strength, a head icon, a fight
 * button and a marker sprite, all found among the row's children by object name. Each setter
 * stores its value first and then writes it to the matching child control. The child lookup in
 * InitControls runs lazily, so a setter can be called before Unity runs Start. Index and Flag are
 * plain values that callers set and read; the row itself never uses them.
 */
using System;
using UnityEngine;

public class OBattleSelectPlayerItem : MonoBehaviour
{
    /// <summary>
    /// Set once InitControls has finished its scan. Later calls return at once, so children that
    /// are added or renamed afterwards are never picked up.
    /// </summary>
    bool mint;
    ODynamicImage mDynamicImage_HeadIcon;
    UILabel mLabelPlayerName;
    UILabel mLabelPlayerLevel;
    UILabel mLabelPlayerStrength;
    GameObject ButtonFight;
    UISprite Sprite_Battle;
    string mPlayerName = string.Empty;
    int mPlayerLevel = 1;
    int mPlayerStrength = 1;
    /// <summary>
    /// Both Index and Flag start at -1 until a caller assigns them.
    /// </summary>
    int mIndex = -1;
    int mFlag = -1;
    /// <summary>
    /// Child object names that InitControls looks for. A child is matched only when its name equals
    /// one of these exactly.
    /// </summary>
    string mDynamicImageName_HeadIcon = "DynImg_HeadIcon";
    string ButtonName_Fight = "Button(Fight)";
    string SpriteName_Battle = "Picture_Robbed";
    public int Index
    {
        get { return mIndex; }
        set { mIndex = value; }
    }

    /// <summary>
    /// The name is stored before the UI is touched, so GetPlayerName returns it even when no
    /// matching label exists. In that case, reading text on the null label throws inside the try
    /// block, and the exception is discarded.
    /// </summary>
    public void SetPlayerName(string name)
    {
        mPlayerName = name;
        if (mLabelPlayerName == null)
        {
            // The scan runs only while this label is still unset. Because InitControls does
            // nothing after its first run, a label that was not found stays null.
            InitControls();
        }
        try
        {
            mLabelPlayerName.text = name;
        }
        catch
        {
        }
    }

    public int Flag
    {
        get { return mFlag; }
        set { mFlag = value; }
    }

    public string GetPlayerName()
    {
        return mPlayerName;
    }

    public int GetPlayerLevel()
    {
        return mPlayerLevel;
    }

    public void SetPlayerLevel(int level)
    {
        mPlayerLevel = level;
        if (mLabelPlayerLevel == null)
        {
            InitControls();
        }
        try
        {
            mLabelPlayerLevel.text = System.Convert.ToString(level);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Uses the same store-then-display pattern as SetPlayerLevel. For example, 350 is stored and
    /// shown as "350".
    /// </summary>
    public void SetStrength(int iStrength)
    {
        mPlayerStrength = iStrength;

        if (mLabelPlayerStrength == null)
        {
            InitControls();
        }
        try
        {
            mLabelPlayerStrength.text = System.Convert.ToString(iStrength);
        }
        catch
        {
        }
    }

	/// <summary>
	/// InitControls is called every time here, but after the first scan it costs only a flag check.
	/// Without a child ODynamicImage named DynImg_HeadIcon, the icon name is simply dropped.
	/// </summary>
	public void SetHeadIcon(string iconName)
	{
        InitControls();
        if (mDynamicImage_HeadIcon != null)
        {
            mDynamicImage_HeadIcon.SetTexture(iconName);
        }
	}

    /// <summary>
    /// Hides the fight button and changes the marker sprite's alpha. Either step is skipped when
    /// its child was not found.
    /// </summary>
    public void SetButton(bool type)
    {
        InitControls();
        //战报不需要按钮
        if (ButtonFight != null)
            ButtonFight.SetActive(false);
        
        if (Sprite_Battle != null)
        {
            Sprite_Battle.alpha = 200;
        }
    }

    /// <summary>
    /// Keeps, for each field, the last child whose name matches, so with duplicate names the later
    /// one in hierarchy order wins. GetComponentsInChildren without includeInactive skips inactive
    /// objects, so an inactive button or label is never found.
    /// </summary>
    void InitControls()
    {
        if (!mint)
        {
            UILabel[] tLabels = GetComponentsInChildren<UILabel>();

            foreach (UILabel i in tLabels)
            {
                if (i != null)
                {
                    if (i.name.CompareTo("Panel_Battle_Player_Select_Item_PlayerName") == 0)
                    {
                        mLabelPlayerName = i;
                    }

                    if (i.name.CompareTo("Panel_Battle_Player_Select_Item_PlayerLevel") == 0)
                    {
                        mLabelPlayerLevel = i;
                    }

                    if (i.name.CompareTo("Panel_Battle_Player_Select_Item_PlayerStrength") == 0)
                    {
                        mLabelPlayerStrength = i;
                    }
                }
            }

            ODynamicImage[] tDynamicImages = GetComponentsInChildren<ODynamicImage>();

            foreach (ODynamicImage i in tDynamicImages)
            {
                if (i != null && i.name.CompareTo(mDynamicImageName_HeadIcon) == 0)
                {
                    mDynamicImage_HeadIcon = i;
                }
            }

            // Scans components of every type, so any child object named Button(Fight) matches
            // whatever it carries. Each of that object's components assigns the same GameObject
            // again.
            Component[] tComs = gameObject.GetComponentsInChildren<Component>();

            foreach (Component i in tComs)
            {
                if (i != null && i.gameObject.name.CompareTo(ButtonName_Fight) == 0)
                {
                    ButtonFight = i.gameObject;
                }
            }

            UISprite[] tUISprites = GetComponentsInChildren<UISprite>();

            foreach (UISprite i in tUISprites)
            {
                if (i != null && i.name.CompareTo(SpriteName_Battle) == 0)
                {
                    Sprite_Battle = i;
                }
            }

            // The flag is set even when some children were not found, so a later call will not
            // retry the scan.
            mint = true;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Makes sure the references exist even if no setter has been called before the first
        // frame.
        InitControls();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
