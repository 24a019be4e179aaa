/*
 * Turns button codes into atlas page contents. Start finds the grid, the four sub buttons and the
 * four tab buttons among the children by exact name, and subscribes ClearAtlasItems to a scene
 * event. ChildButtonClicked handles two kinds of codes. A tab code (50100 to 50104) rebinds the
 * four sub buttons to that tab's page codes and opens the tab's first page. A page code resets the
 * scroll position, empties the grid and refills it from NewCardManager. mLastSelectPageIndex holds
 * the open page, so a repeated page code does nothing.
 */
using UnityEngine;
using SanGuo.Common;
public class AtlasBagGridManager : MonoBehaviour {

    /// <summary>
    /// Found in Start; the page codes call it without a null check, so an AtlasBagGrid must exist
    /// among the children.
    /// </summary>
    private AtlasBagGrid mAtlasBagGrid;
    public UIDraggablePanel DragablePanelPages;
   
    /// <summary>
    /// Sub buttons
    /// </summary>
    private SendCommandUpward mSendCommandUpward_Wei;
    private SendCommandUpward mSendCommandUpward_Shu;
    private SendCommandUpward mSendCommandUpward_Wu;
    private SendCommandUpward mSendCommandUpward_Qun;
    /// <summary>
    /// Tab buttons: ClearAtlasButtonState sets all of them to state 0, and the first page of a tab
    /// then sets its own button to 1.
    /// </summary>
    private AtlasButtonItem mButtonWeapon;
    private AtlasButtonItem mButtonAromor;
    private AtlasButtonItem mButtonHero;
    private AtlasButtonItem mButtonMount;

    /// <summary>
    /// last selected index 
    /// </summary>
    private int mLastSelectPageIndex = -1;

    /// <summary>
    /// name strings map button index
    /// </summary>
    private string Button_BagList_Wei_Name = "Button_BagList_Wei";
    private string Button_BagList_Shu_Name = "Button_BagList_Shu";
    private string Button_BagList_Wu_Name = "Button_BagList_Wu";
    private string Button_BagList_Qun_Name = "Button_BagList_Qun";
    private string ButtonWeaponName = "Button_Weapon";
    private string ButtonAromorName = "Button_Aromor";
    private string ButtonHeroName = "Button_Hero";
    private string ButtonMountName = "Button_Mount";
	// Use this for initialization
	void Start () {
        mAtlasBagGrid = GetComponentInChildren<AtlasBagGrid>();
        // Every SendCommandUpward child is matched against the four names. A child that matches
        // none is ignored, and a name with no matching child leaves its field null, which the tab
        // codes later dereference.
        SendCommandUpward[] sendCommandUpwards = GetComponentsInChildren<SendCommandUpward>();
        foreach (SendCommandUpward item in sendCommandUpwards)
        {
            if (item != null)
            {
                if (item.name.CompareTo(Button_BagList_Wei_Name) == 0)
                {
                    mSendCommandUpward_Wei = item;
                }
                if (item.name.CompareTo(Button_BagList_Wu_Name) == 0)
                {
                    mSendCommandUpward_Wu = item;
                }
                if (item.name.CompareTo(Button_BagList_Shu_Name) == 0)
                {
                    mSendCommandUpward_Shu = item;
                }
                if (item.name.CompareTo(Button_BagList_Qun_Name) == 0)
                {
                    mSendCommandUpward_Qun = item;
                }
            }
        }
        // Same matching for the tab buttons. All four must be present because
        // ClearAtlasButtonState calls each of them without a null check.
        AtlasButtonItem[] atlasButtonItems = GetComponentsInChildren<AtlasButtonItem>();
        foreach (AtlasButtonItem item in atlasButtonItems)
        {
            if (item != null)
            {
                if (item.name.CompareTo(ButtonWeaponName) == 0)
                {
                    mButtonWeapon = item;
                }
                if (item.name.CompareTo(ButtonAromorName) == 0)
                {
                    mButtonAromor = item;
                }
                if (item.name.CompareTo(ButtonHeroName) == 0)
                {
                    mButtonHero = item;
                }
                if (item.name.CompareTo(ButtonMountName) == 0)
                {
                    mButtonMount = item;
                }
            }
        }
        // Whenever GameSceneMgr raises EvnGSM_BH_Atlas, the grid clones are destroyed and the
        // position table is emptied.
        GameSceneMgr.EvnGSM_BH_Atlas += ClearAtlasItems;  
    }
    /// <summary>
    /// Returns true unconditionally, so the gate in each page case never blocks.
    /// </summary>
    private bool ButtonCanClicked()
    {
        return true;
    }
    /// <summary>
    /// 位置重置
    /// </summary>
    public void RestAtlasPos()
    {
        // Only sets the flag on the first RestSpringPanelPos among the children; without one,
        // nothing happens.
        RestSpringPanelPos mHRS = GetComponentInChildren<RestSpringPanelPos>();
        if (mHRS != null)
            mHRS.RestPanelPosSwitch = true;
    }
    /// <summary>
    /// click switch
    /// </summary>
    /// <param name="sceneType"></param>
    public void ClickItem(GameUIType sceneType)
    {
    }
    private void ClearAtlasButtonState()
    {
        mButtonAromor.SetButtonState(0);
        mButtonHero.SetButtonState(0);
        mButtonMount.SetButtonState(0);
        mButtonWeapon.SetButtonState(0);
    }
    private void SetAtlasButtonState()
    {
    }
    private void ClearAtlasItems()
    {
        // Guards against Start having found no grid.
        if (mAtlasBagGrid != null)
        {
            mAtlasBagGrid.CleanAtlasItem();
        }
    }

    /// <summary>
    /// Codes 500X0 to 500X3 are pages. X picks the tab (1 hero, 2 weapon, 3 armor, 4 mount, 5
    /// amulet, following the tab codes below), and the last digit picks the Wei, Shu, Wu or Qun sub
    /// button in that order. Example: code 50101 binds the sub buttons to 50020 through 50023 and
    /// opens 50020. A later 50022 then skips the highlight step, clears the grid and loads
    /// equipment with arguments (1, 3).
    /// </summary>
    private void ChildButtonClicked(int index)
    {
        switch (index)
        {
            case 50010:
                {
                    if (ButtonCanClicked())
                    {
                        // A page code equal to the open page leaves the grid untouched. Tab codes
                        // reset mLastSelectPageIndex to -1 so their first page always passes this
                        // check.
                        if (mLastSelectPageIndex != index)
                        { 
                            // Only the first page of a tab sets the request bag type and the
                            // highlighted tab button; the tab's other pages keep what it set.
                            CardManager.GetInst().CurrentRequestBagType = BagType.BT_Atlas_Hero;
                            ClearAtlasButtonState();
                            mButtonHero.SetButtonState(1);

                            // Keep this order: reset the scroll, record the page, then
                            // CleanAtlasItem before SetAtlasItem, because the grid's position
                            // table must be empty before it is refilled.
                            RestAtlasPos();
                            mLastSelectPageIndex = index;
                            mAtlasBagGrid.CleanAtlasItem();
                            
                            // Hero pages pass country IDs 1, 2, 3 and 6 for the Wei, Shu, Wu and
                            // Qun sub buttons.
                            mAtlasBagGrid.SetAtlasItem(NewCardManager.GetInst().GetAtlasHeroCardInfosByCountryID(1));
                        }
                        else
                        {
                            // Reassigns the same value, so a repeated page code changes nothing.
                            mLastSelectPageIndex = index;
                        }
                    }
                }
                break;
            case 50011:
                {
                    if (ButtonCanClicked())
                    {
                        if (mLastSelectPageIndex != index)
                        {
                            
                            RestAtlasPos();
                            mLastSelectPageIndex = index;
                            mAtlasBagGrid.CleanAtlasItem();

                            // Second hero page, country ID 2. The bag type and tab highlight stay
                            // as 50010 set them.
                            mAtlasBagGrid.SetAtlasItem(NewCardManager.GetInst().GetAtlasHeroCardInfosByCountryID(2));
                        }
                        else
                        {
                            mLastSelectPageIndex = index;
                        }
                    }
                }
                break;
            case 50012:
                {
                    if (ButtonCanClicked())
                    {
                        if (mLastSelectPageIndex != index)
                        {
                            
                            RestAtlasPos();
                            mLastSelectPageIndex = index;
                            mAtlasBagGrid.CleanAtlasItem();

                            mAtlasBagGrid.SetAtlasItem(NewCardManager.GetInst().GetAtlasHeroCardInfosByCountryID(3));
                        }
                        else
                        {
                            mLastSelectPageIndex = index;
                        }
                    }
                }
                break;
            case 50013:
                {
                    if (ButtonCanClicked())
                    {
                        if (mLastSelectPageIndex != index)
                        {
                            
                            RestAtlasPos();
                            mLastSelectPageIndex = index;
                            mAtlasBagGrid.CleanAtlasItem();

                            // The fourth hero page passes 6, the same last value the equipment
                            // pages use for their Qun sub button.
                            mAtlasBagGrid.SetAtlasItem(NewCardManager.GetInst().GetAtlasHeroCardInfosByCountryID(6));
                        }
                    }
                }
                break;
            case 50020:
                {
                    if (ButtonCanClicked())
                    {
                        if (mLastSelectPageIndex != index)
                        {
                            // Weapon pages call the equipment query with first argument 1. The
                            // second argument follows the sub button with the same 1, 2, 3, 6
                            // sequence as the hero country IDs.
                            CardManager.GetInst().CurrentRequestBagType = BagType.Bt_Atlas_Weapon;
                            ClearAtlasButtonState();
                            mButtonWeapon.SetButtonState(1);

                            RestAtlasPos();
                            mLastSelectPageIndex = index;
                            mAtlasBagGrid.CleanAtlasItem();
                          
                            mAtlasBagGrid.SetAtlasItem(NewCardManager.GetInst().GetAtlasEquipmentCardInfosByCountryIDAndType(1,1));
                        }
                    }
                }
                break;
            case 50021:
                {
                    if (ButtonCanClicked())
                    {
                        if (mLastSelectPageIndex != index)
                        {                          
                            RestAtlasPos();
                            mLastSelectPageIndex = index;
                            mAtlasBagGrid.CleanAtlasItem();

                            // Shu weapon page: arguments (1, 2), with no change to the bag type or
                            // the highlight.
                            mAtlasBagGrid.SetAtlasItem(NewCardManager.GetInst().GetAtlasEquipmentCardInfosByCountryIDAndType(1,2));
                        }
                    }
                }
                break;
            case 50022:
                {
                    if (ButtonCanClicked())
                    {
                        if (mLastSelectPageIndex != index)
                        {                         
                            RestAtlasPos();
                            mLastSelectPageIndex = index;
                            mAtlasBagGrid.CleanAtlasItem();

                            mAtlasBagGrid.SetAtlasItem(NewCardManager.GetInst().GetAtlasEquipmentCardInfosByCountryIDAndType(1,3));
                        }
                    }
                }
                break;
            case 50023:
                {
                    if (ButtonCanClicked())
                    {
                        if (mLastSelectPageIndex != index)
                        {
                           
                            RestAtlasPos();
                            mLastSelectPageIndex = index;
                            mAtlasBagGrid.CleanAtlasItem();

                            mAtlasBagGrid.SetAtlasItem(NewCardManager.GetInst().GetAtlasEquipmentCardInfosByCountryIDAndType(1, 6));
                        }
                    }
                }
                break;
            case 50030:
                {
                    if (ButtonCanClicked())
                    {
                        if (mLastSelectPageIndex != index)
                        {
                            // Armor pages use first argument 2 and set the same Bt_Atlas_Weapon
                            // bag type as the weapon pages, while highlighting mButtonAromor.
                            CardManager.GetInst().CurrentRequestBagType = BagType.Bt_Atlas_Weapon;
                            ClearAtlasButtonState();
                            mButtonAromor.SetButtonState(1);

                            RestAtlasPos();
                            mLastSelectPageIndex = index;
                            mAtlasBagGrid.CleanAtlasItem();

                            mAtlasBagGrid.SetAtlasItem(NewCardManager.GetInst().GetAtlasEquipmentCardInfosByCountryIDAndType(2, 1));
                        }
                    }
                }
                break;
            case 50031:
                {
                    if (ButtonCanClicked())
                    {
                        if (mLastSelectPageIndex != index)
                        {                           
                            RestAtlasPos();
                            mLastSelectPageIndex = index;
                            mAtlasBagGrid.CleanAtlasItem();
                            // Shu armor page: arguments (2, 2).
                            mAtlasBagGrid.SetAtlasItem(NewCardManager.GetInst().GetAtlasEquipmentCardInfosByCountryIDAndType(2, 2));
                        }
                    }
                }
                break;
            case 50032:
                {
                    if (ButtonCanClicked())
                    {
                        if (mLastSelectPageIndex != index)
                        {                           
                            RestAtlasPos();
                            mLastSelectPageIndex = index;
                            mAtlasBagGrid.CleanAtlasItem();

                            mAtlasBagGrid.SetAtlasItem(NewCardManager.GetInst().GetAtlasEquipmentCardInfosByCountryIDAndType(2, 3));
                        }
                    }
                }
                break;
            case 50033:
                {
                    if (ButtonCanClicked())
                    {
                        if (mLastSelectPageIndex != index)
                        {                            
                            RestAtlasPos();
                            mLastSelectPageIndex = index;
                            mAtlasBagGrid.CleanAtlasItem();

                            mAtlasBagGrid.SetAtlasItem(NewCardManager.GetInst().GetAtlasEquipmentCardInfosByCountryIDAndType(2,6));
                        }
                    }
                }
                break;
            case 50040:
                {
                    if (ButtonCanClicked())
                    {
                        if (mLastSelectPageIndex != index)
                        {
                            // Mount pages use first argument 3, again with Bt_Atlas_Weapon, and
                            // highlight mButtonMount.
                            CardManager.GetInst().CurrentRequestBagType = BagType.Bt_Atlas_Weapon;
                            ClearAtlasButtonState();
                            mButtonMount.SetButtonState(1);

                            RestAtlasPos();
                            mLastSelectPageIndex = index;
                            mAtlasBagGrid.CleanAtlasItem();

                            mAtlasBagGrid.SetAtlasItem(NewCardManager.GetInst().GetAtlasEquipmentCardInfosByCountryIDAndType(3, 1));
                        }
                    }
                }
                break;
            case 50041:
                {
                    if (ButtonCanClicked())
                    {
                        if (mLastSelectPageIndex != index)
                        {                        
                            RestAtlasPos();
                            mLastSelectPageIndex = index;
                            mAtlasBagGrid.CleanAtlasItem();

                            // Shu mount page: arguments (3, 2).
                            mAtlasBagGrid.SetAtlasItem(NewCardManager.GetInst().GetAtlasEquipmentCardInfosByCountryIDAndType(3,2));
                        }
                    }
                }
                break;
            case 50042:
                {
                    if (ButtonCanClicked())
                    {
                        if (mLastSelectPageIndex != index)
                        {                         
                            RestAtlasPos();
                            mLastSelectPageIndex = index;
                            mAtlasBagGrid.CleanAtlasItem();

                            mAtlasBagGrid.SetAtlasItem(NewCardManager.GetInst().GetAtlasEquipmentCardInfosByCountryIDAndType(3,3));
                        }
                    }
                } 
                break;
            case 50043:
                {
                    if (ButtonCanClicked())
                    {
                        if (mLastSelectPageIndex != index)
                        {
                            
                            RestAtlasPos();
                            mLastSelectPageIndex = index;
                            mAtlasBagGrid.CleanAtlasItem();

                            mAtlasBagGrid.SetAtlasItem(NewCardManager.GetInst().GetAtlasEquipmentCardInfosByCountryIDAndType(3,6));
                        }
                    }
                }
                break;
            case 50050:
                {
                    if (ButtonCanClicked())
                    {
                        if (mLastSelectPageIndex != index)
                        {                           
                            // Amulet pages use first argument 4. No amulet page, not even 50050,
                            // sets the bag type or a button state. The bag type therefore stays at
                            // the BT_Atlas_Hero that the tab code set, and the button states stay
                            // as the previous tab left them.
                            RestAtlasPos();
                            mLastSelectPageIndex = index;
                            mAtlasBagGrid.CleanAtlasItem();

                            mAtlasBagGrid.SetAtlasItem(NewCardManager.GetInst().GetAtlasEquipmentCardInfosByCountryIDAndType(4,1));
                        }
                    }
                }
                break;
            case 50051:
                {
                    if (ButtonCanClicked())
                    {
                        if (mLastSelectPageIndex != index)
                        {
                            RestAtlasPos();
                            mLastSelectPageIndex = index;
                            mAtlasBagGrid.CleanAtlasItem();

                            mAtlasBagGrid.SetAtlasItem(NewCardManager.GetInst().GetAtlasEquipmentCardInfosByCountryIDAndType(4,2));
                        }
                    }
                }
                break;
            case 50052:
                {
                    if (ButtonCanClicked())
                    {
                        if (mLastSelectPageIndex != index)
                        {                           
                            RestAtlasPos();
                            mLastSelectPageIndex = index;
                            mAtlasBagGrid.CleanAtlasItem();

                            mAtlasBagGrid.SetAtlasItem(NewCardManager.GetInst().GetAtlasEquipmentCardInfosByCountryIDAndType(4,3));
                        }
                    }
                }
                break;
            case 50053:
                {
                    if (ButtonCanClicked())
                    {
                        if (mLastSelectPageIndex != index)
                        {
                            RestAtlasPos();
                            mLastSelectPageIndex = index;
                            mAtlasBagGrid.CleanAtlasItem();

                            mAtlasBagGrid.SetAtlasItem(NewCardManager.GetInst().GetAtlasEquipmentCardInfosByCountryIDAndType(4,6));
                        }
                    }
                }
                break;
            case 50100:  // hero                 
                {
                    // The grid is cleared here and again inside the first page; the second call
                    // finds an empty list and table.
                    mAtlasBagGrid.CleanAtlasItem();

                    // Every tab code sets BT_Atlas_Hero; for the weapon, armor and mount tabs, the
                    // first page then overwrites it with Bt_Atlas_Weapon.
                    CardManager.GetInst().CurrentRequestBagType = BagType.BT_Atlas_Hero;
                    // Rebinds the four sub buttons to this tab's page codes; the fields set in
                    // Start must not be null here.
                    mSendCommandUpward_Wei.buttonIndex = 50010;
                    mSendCommandUpward_Shu.buttonIndex = 50011;
                    mSendCommandUpward_Wu.buttonIndex = 50012;
                    mSendCommandUpward_Qun.buttonIndex = 50013;
                    // Reset to -1 so the recursive call below is not skipped by the same-page
                    // check, even if 50010 was already open.
                    mLastSelectPageIndex = -1;

                    // Opens the tab's first page through the page-code branch, which also
                    // highlights the tab button.
                    ChildButtonClicked(50010); 
                }
                break;
            case 50101:  // weapon                 
                {
                    mAtlasBagGrid.CleanAtlasItem();

                    CardManager.GetInst().CurrentRequestBagType = BagType.BT_Atlas_Hero;
                    mSendCommandUpward_Wei.buttonIndex = 50020;
                    mSendCommandUpward_Shu.buttonIndex = 50021;
                    mSendCommandUpward_Wu.buttonIndex = 50022;
                    mSendCommandUpward_Qun.buttonIndex = 50023;
                    mLastSelectPageIndex = -1;
                    // Weapon tab: the sub buttons become 50020 through 50023, and 50020 opens with
                    // equipment arguments (1, 1).
                    ChildButtonClicked(50020); 
                }
                break;
            case 50102:  // aromor                  
                {
                    mAtlasBagGrid.CleanAtlasItem();

                    CardManager.GetInst().CurrentRequestBagType = BagType.BT_Atlas_Hero;
                    mSendCommandUpward_Wei.buttonIndex = 50030;
                    mSendCommandUpward_Shu.buttonIndex = 50031;
                    mSendCommandUpward_Wu.buttonIndex = 50032;
                    mSendCommandUpward_Qun.buttonIndex =  50033;
                    mLastSelectPageIndex = -1;
                    // Armor tab: the sub buttons become 50030 through 50033, and 50030 opens with
                    // equipment arguments (2, 1).
                    ChildButtonClicked(50030); 
                }
                break;
            case 50103:  // mount                 
                {
                    mAtlasBagGrid.CleanAtlasItem();

                    CardManager.GetInst().CurrentRequestBagType = BagType.BT_Atlas_Hero;
                    mSendCommandUpward_Wei.buttonIndex = 50040; 
                    mSendCommandUpward_Shu.buttonIndex = 50041;
                    mSendCommandUpward_Wu.buttonIndex = 50042;
                    mSendCommandUpward_Qun.buttonIndex = 50043;
                    mLastSelectPageIndex = -1;
                    // Mount tab: the sub buttons become 50040 through 50043, and 50040 opens with
                    // equipment arguments (3, 1).
                    ChildButtonClicked(50040); 
                }
                break;
            case 50104:  // Amulet                  
                {
                    mAtlasBagGrid.CleanAtlasItem();

                    CardManager.GetInst().CurrentRequestBagType = BagType.BT_Atlas_Hero;
                    mSendCommandUpward_Wei.buttonIndex = 50050;
                    mSendCommandUpward_Shu.buttonIndex = 50051;
                    mSendCommandUpward_Wu.buttonIndex = 50052;
                    mSendCommandUpward_Qun.buttonIndex = 50053;
                    mLastSelectPageIndex = -1;
                    // Amulet tab: 50050 loads equipment with arguments (4, 1) but changes no tab
                    // button state.
                    ChildButtonClicked(50050); 
                }
                break;
            // Any other code is ignored.
            default: 
                break;
        }
    }
	// Update is called once per frame
	void Update () {
	
	}
}
