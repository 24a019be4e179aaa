/*
 * Shows up to six named combine slots in one of three layouts and routes item data into them.
 * InitCtrls finds the children by name once, and the public methods call it before use.
 * SetItemData is the exception: it relies on SetCombineMode having run to set both the mode and
 * the slot references. Each mode picks which slots are visible and a fixed order that maps a data
 * index to a slot, so callers fill indices 0 to mode minus 1.
 */
using UnityEngine;

public class OCombineContainer : IgnoreTimeScale {

    /// <summary>
    /// Slot references resolved by name in InitCtrls; any that are not found stay null and are
    /// skipped by every method.
    /// </summary>
    private OCombineItem mCombineItem_1;
    private OCombineItem mCombineItem_2;
    private OCombineItem mCombineItem_3;
    private OCombineItem mCombineItem_4;
    private OCombineItem mCombineItem_5;
    private OCombineItem mCombineItem_6;

    private string CIName_1 = "CombineItem_1";
    private string CIName_2 = "CombineItem_2";
    private string CIName_3 = "CombineItem_3";
    private string CIName_4 = "CombineItem_4";
    private string CIName_5 = "CombineItem_5";
    private string CIName_6 = "CombineItem_6";

    /// <summary>
    /// Layout in use: 3, 4 or 6, while -1 or any other value makes SetItemData do nothing.
    /// </summary>
    private int mCombineMode = -1;

    private bool mInit = false;

    /// <summary>
    /// Only modes 3, 4 and 6 change visibility; any other value is stored but leaves the slots as
    /// they were.
    /// </summary>
    public void SetCombineMode(int iMode)
    {
        mCombineMode = iMode;
        this.InitCtrls();
        switch(iMode)
        {
            // Mode 3 shows slots 1, 3 and 4 and hides 2, 5 and 6.
            case 3:
                if (mCombineItem_1 != null) mCombineItem_1.SetVisible(true);
                if (mCombineItem_3 != null) mCombineItem_3.SetVisible(true);
                if (mCombineItem_4 != null) mCombineItem_4.SetVisible(true);
                if (mCombineItem_2 != null) mCombineItem_2.SetVisible(false);
                if (mCombineItem_5 != null) mCombineItem_5.SetVisible(false);
                if (mCombineItem_6 != null) mCombineItem_6.SetVisible(false);
                break;

            // Mode 4 shows slots 3 to 6 and hides 1 and 2.
            case 4:
                if (mCombineItem_3 != null) mCombineItem_3.SetVisible(true);
                if (mCombineItem_4 != null) mCombineItem_4.SetVisible(true);
                if (mCombineItem_5 != null) mCombineItem_5.SetVisible(true);
                if (mCombineItem_6 != null) mCombineItem_6.SetVisible(true);
                if (mCombineItem_1 != null) mCombineItem_1.SetVisible(false);
                if (mCombineItem_2 != null) mCombineItem_2.SetVisible(false);
                break;

            case 6:
                if (mCombineItem_1 != null) mCombineItem_1.SetVisible(true);
                if (mCombineItem_2 != null) mCombineItem_2.SetVisible(true);
                if (mCombineItem_3 != null) mCombineItem_3.SetVisible(true);
                if (mCombineItem_4 != null) mCombineItem_4.SetVisible(true);
                if (mCombineItem_5 != null) mCombineItem_5.SetVisible(true);
                if (mCombineItem_6 != null) mCombineItem_6.SetVisible(true);
                break;

        }
    }

    private void InitCtrls()
    {
        // Guarded so the child search runs only once; slots added afterwards are not picked up.
        if (this.mInit) return;

        OCombineItem[] _items = this.GetComponentsInChildren<OCombineItem>();
        foreach (OCombineItem _item in _items)
        {
            if ((_item != null) && (_item.name.CompareTo(CIName_1) == 0))
            {
                mCombineItem_1 = _item;
            }
            if ((_item != null) && (_item.name.CompareTo(CIName_2) == 0))
            {
                mCombineItem_2 = _item;
            }
            if ((_item != null) && (_item.name.CompareTo(CIName_3) == 0))
            {
                mCombineItem_3 = _item;
            }
            if ((_item != null) && (_item.name.CompareTo(CIName_4) == 0))
            {
                mCombineItem_4 = _item;
            }
            if ((_item != null) && (_item.name.CompareTo(CIName_5) == 0))
            {
                mCombineItem_5 = _item;
            }
            if ((_item != null) && (_item.name.CompareTo(CIName_6) == 0))
            {
                mCombineItem_6 = _item;
            }
            
        }

        mInit = true;
    }

    /// <summary>
    /// Applies one visibility to all six slots regardless of the current mode.
    /// </summary>
    public void SetVisible(bool visible)
    {
        this.InitCtrls();
        if (mCombineItem_1 != null) mCombineItem_1.SetVisible(visible);
        if (mCombineItem_2 != null) mCombineItem_2.SetVisible(visible);
        if (mCombineItem_3 != null) mCombineItem_3.SetVisible(visible);
        if (mCombineItem_4 != null) mCombineItem_4.SetVisible(visible);
        if (mCombineItem_5 != null) mCombineItem_5.SetVisible(visible);
        if (mCombineItem_6 != null) mCombineItem_6.SetVisible(visible);
    }

    /// <summary>
    /// Only slot 1 gets its count reset to 0.
    /// </summary>
    public void ResetCount()
    {
        this.InitCtrls();

        if (mCombineItem_1 != null) mCombineItem_1.SetCount(0);
    }

    /// <summary>
    /// Maps a data index to a slot by mode: mode 3 sends 0, 1, 2 to slots 1, 3, 4; mode 4 sends 0
    /// to 3 to slots 5, 6, 3, 4; mode 6 sends 0 to 5 to slots 1, 5, 6, 3, 4, 2. An index outside
    /// the mode's range is ignored.
    /// </summary>
    public void SetItemData(int index, 
                            string imgName,
                            int count,
                            int id,
                            string itemName)
    {
        switch (this.mCombineMode)
        {
            case 3:
                if ((index == 0) && (mCombineItem_1 != null))
                {
                    mCombineItem_1.UpdateData(imgName, count, id, itemName);
                }
                if ((index == 1) && (mCombineItem_3 != null))
                {
                    mCombineItem_3.UpdateData(imgName, count, id, itemName);
                }
                if ((index == 2) && (mCombineItem_4 != null))
                {
                    mCombineItem_4.UpdateData(imgName, count, id, itemName);
                }
                break;

            case 4:
                if ((index == 0) && (mCombineItem_5 != null))
                {
                    mCombineItem_5.UpdateData(imgName, count, id, itemName);
                }
                if ((index == 1) && (mCombineItem_6 != null))
                {
                    mCombineItem_6.UpdateData(imgName, count, id, itemName);
                }
                if ((index == 2) && (mCombineItem_3 != null))
                {
                    mCombineItem_3.UpdateData(imgName, count, id, itemName);
                }
                if ((index == 3) && (mCombineItem_4 != null))
                {
                    mCombineItem_4.UpdateData(imgName, count, id, itemName);
                }
                break;

            case 6:
                if ((index == 0) && (mCombineItem_1 != null))
                {
                    mCombineItem_1.UpdateData(imgName, count, id, itemName);
                }
                if ((index == 1) && (mCombineItem_5 != null))
                {
                    mCombineItem_5.UpdateData(imgName, count, id, itemName);
                }
                if ((index == 2) && (mCombineItem_6 != null))
                {
                    mCombineItem_6.UpdateData(imgName, count, id, itemName);
                }
                if ((index == 3) && (mCombineItem_3 != null))
                {
                    mCombineItem_3.UpdateData(imgName, count, id, itemName);
                }
                if ((index == 4) && (mCombineItem_4 != null))
                {
                    mCombineItem_4.UpdateData(imgName, count, id, itemName);
                }
                if ((index == 5) && (mCombineItem_2 != null))
                {
                    mCombineItem_2.UpdateData(imgName, count, id, itemName);
                }
                break;
        }// end switch
    }

    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
