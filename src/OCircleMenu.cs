/*
 * Drives a vertical wheel of menu items that rolls one slot per step, with drag speed deciding how
 * many steps it takes and how fast they run. Start collects the child items, listens to their drag
 * event and calls ResetItem. A drag reaches RollMenu, which turns the speed into a step count and
 * speed and then calls Roll. Roll gives each item its next slot target from the position, scale
 * and alpha tables. Update then eases every item toward its target on a real-time tick, chaining
 * further Roll calls until the step count runs out. The item nearest full alpha gets its collider
 * on and its name sent to ChooseHeroImage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OCircleMenu : IgnoreTimeScale
{
    /// <summary>
    /// Per-tick lerp increments and step counts that RollMenu picks between; a stronger drag moves
    /// toward the Max values.
    /// </summary>
    private const float rollSpeedMax = 0.48f;
    private const float rollSpeedMin = 0.28f;
    private const int rollCountMax = 6;
    private const int rollCountMin = 1;
    public bool testMode = false;
    private int currentRollCount;

    public enum MenuItemPos
    {
        MIP_Top,
        MIP_Up,
        MIP_Middle,
        MIP_Down,
        MIP_Bottom,
        Unknown
    }

    /// <summary>
    /// Per-item roll state: itemIndex is the slot the item is moving to, and the next fields are
    /// that slot's targets that Update eases toward.
    /// </summary>
    public class CircleMenuItemData
    {
        public OCircleMenuItem menuItem;
        public bool nextBoxCollider;
        public int itemIndex = -1;
        public Vector3 nextPos = Vector3.zero;
        public float nextScale = 1f;
        public float nextAlpha = 1f;
    };

    // 下六圓, 坐標修改
    private Vector3[] mItemPos = {   new Vector3( 36.24086f, 266.0732f, 0f),    //top漸層圓
                                     new Vector3( 22f, 180f, 0f),       //up漸層圓
                                     new Vector3( 0f, 0f, 0f),          //middle主要圓
                                     new Vector3(-26.79569f, -187.9319f, 0f), //down漸層圓
                                     new Vector3(2.026455f, -297.3821f, 0f)   //bottom漸層圓
                                 };

    // 下六圓, 大小尺寸修改
    private float[] mItemScale = {  0.4f, 
                                    0.8f, 
                                    1f,
                                    0.85f,
                                    0.5f
                                 };

    /// <summary>
    /// The three slot tables are indexed 0 to 4, top to bottom, and Roll reads them together; only
    /// the middle target is above the 0.7 alpha that Update uses to enable a collider.
    /// </summary>
    private float[] mItemAlpha = { 0f, 
                                   0.3f, 
                                   1f, 
                                   0.4f, 
                                   0f
                                 };
    /// <summary>
    /// Sets the wrap range of itemIndex in Roll; with 6 items and 5 table slots, index 5 is a
    /// hidden slot at the origin with scale 0.1 and alpha 0.
    /// </summary>
    public int itemCount = 6;
    public int rollCount = 2;
    public float rollSpeed = 0.01f;
    public float rollSize = 1f;
    public int currentRollDirection = 1;
    /// <summary>
    /// Update advances the roll once at least this many real seconds have built up in mUpdateTimer;
    /// mCurrentLerpPos is the growing blend factor of the current step.
    /// </summary>
    private float mFrameTime = 0.015f;
    private float mUpdateTimer = 0f;
    private float mCurrentLerpPos = 0f;
    /// <summary>
    /// False while a step is running, so RollMenu then only updates speed and count instead of
    /// restarting Roll.
    /// </summary>
    private bool mRollDone = true;
    public float rollStrength = 1f;

    private List<CircleMenuItemData> mArrayItemData = new List<CircleMenuItemData>();
    /* 轉換*/
    private ChooseHeroImage CHI;

    private Hashtable mHtblMenuItems = new Hashtable();

    void Start()
    {
        OCircleMenuItem[] circleItems = this.GetComponentsInChildren<OCircleMenuItem>();
        int index = 0;
        foreach (OCircleMenuItem item in circleItems)
        {
            if (item != null)
            {
                CircleMenuItemData _circleItemData = new CircleMenuItemData();
                // Child order from GetComponentsInChildren sets each item's starting slot index,
                // which the item also keeps for its drag event.
                _circleItemData.itemIndex = index++;
                _circleItemData.menuItem = item;
                item.ItemIndex = _circleItemData.itemIndex;

                item.EvnItemDraged += this.OnMenuItemDraged;

                mArrayItemData.Add(_circleItemData);
            }
        }
        CHI = GetComponentInChildren<ChooseHeroImage>();

        ResetItem();
    }

    /// <summary>
    /// Sets the starting alpha of items 0, 1, 3 and 4 and the position of 1 and 3; it needs at
    /// least five items and leaves scale and item 2 unchanged.
    /// </summary>
    public void ResetItem()
    {
        this.mArrayItemData[0].menuItem.SetAlpha(0f);
        this.mArrayItemData[1].menuItem.SetAlpha(0.3f);
        this.mArrayItemData[1].menuItem.SetItemPos(new Vector3(22f, 180f, 0f));
        this.mArrayItemData[3].menuItem.SetAlpha(0.3f);
        this.mArrayItemData[3].menuItem.SetItemPos(new Vector3(-26.79569f, -187.9319f, 0f));
        this.mArrayItemData[4].menuItem.SetAlpha(0f);
    }

    public void RollMenu(int strength, float fs)
    {
        // fs is drag speed, and dividing by 300 maps it onto 0 to 1: fs 150 gives 0.5, anything
        // below about 0.081 after scaling (fs near 24.3) hits the early return, and values above 1
        // are clamped.
        float fRollStrength = fs / 300f;

        if (fRollStrength - 0.08f < 0.001f)
        {
            return;
        }

        if (fRollStrength - 1f > 0.001f)
        {
            fRollStrength = 1f;
        }

        if (fRollStrength < 0.001f)
        {
            fRollStrength = 0f;
        }
        
        // Inverted so 0 means strongest: fRollStrength 0.5 gives rollStrength 0.5, rollSpeed 0.38
        // and rollCount (int)3.5 = 3, while fs of 300 or more gives 0.48 and 6 steps.
        rollStrength = 1f - fRollStrength;

        // The sign of strength picks the direction and zero keeps the previous one; each direction
        // starts the matching forward or back effect on ChooseHeroBack and ChooseHeroImage.
        if (Mathf.Abs(strength) != 0)
        {
            currentRollDirection = strength / Mathf.Abs(strength);
            if (currentRollDirection == 1)
            {
                ChooseHeroBack _chb = GetComponentInChildren<ChooseHeroBack>();
                if (_chb != null)
                {
                    _chb.StartEffect = true;
                    CHI.ScaleImage();
                }
            }
            if (currentRollDirection == -1)
            {
                ChooseHeroBack _chb = GetComponentInChildren<ChooseHeroBack>();
                if (_chb != null)
                {
                    _chb.StartBackEffect = true;
                    CHI.BackScaleImage();
                }
            }
        }

        rollSpeed = Mathf.Lerp(rollSpeedMax, rollSpeedMin, rollStrength);
        rollCount = (int)Mathf.Lerp(rollCountMax, rollCountMin, rollStrength);
        currentRollCount = rollCount;
        // During a running step only the values change, and Update's chain then uses the new
        // currentRollCount.
        if (mRollDone == true)
        {
            Roll();
        }
    }

    void Update()
    {
        if (this.rollEnable)
        {
            this.mUpdateTimer += base.UpdateRealTimeDelta();
            if (this.mUpdateTimer - this.mFrameTime >= 0.0001f)
            {
                // Mathf.Lerp clamps its factor, so the first step of a chain (difference 0)
                // advances by rollSpeed and every later step by rollSpeedMin.
                float lerpValue = Mathf.Lerp(rollSpeed, rollSpeedMin, (float)(rollCount - currentRollCount));
                foreach (CircleMenuItemData itemData in this.mArrayItemData)
                {
                    if (itemData != null)
                    {
                        if (itemData.menuItem != null)
                        {
                            // Each tick blends from the item's current transform, not from where
                            // the step began, so the remaining gap shrinks by the growing factor
                            // every tick.
                            Vector3 nextPos = Vector3.Lerp(itemData.menuItem.transform.localPosition, itemData.nextPos, this.mCurrentLerpPos);
                            float nextScale = Mathf.Lerp(itemData.menuItem.transform.localScale.x, itemData.nextScale, this.mCurrentLerpPos);
                            float nextAlpha = Mathf.Lerp(itemData.menuItem.CurrentAlpha, itemData.nextAlpha,this.mCurrentLerpPos);
                            
                            itemData.menuItem.SetItemPos(nextPos);
                            itemData.menuItem.SetItemScale(nextScale);
                            itemData.menuItem.SetItemAlpha(nextAlpha);
                            // Items above 0.7 alpha count as centered: their name goes to
                            // ChooseHeroImage and their collider is enabled, while every other
                            // item is made unclickable.
                            if (nextAlpha > 0.7f)
                            {
                                if (CHI != null)
                                {
                                    CHI.ChangeImage(itemData.menuItem.name);
                                }
                                itemData.menuItem.SetCollider(true);
                            }
                            else
                            {
                                itemData.menuItem.SetCollider(false);
                            }
                            
                        }
                    }
                }

                // The step ends once the factor exceeds 1: one step is counted off and, if any
                // remain, Roll sets up the next slot; mRollDone becomes true even after a chained
                // Roll, so a new RollMenu call can start Roll at once.
                if ((this.mCurrentLerpPos - 1f) > 0.0001f)
                {
                    this.rollEnable = false;
                    currentRollCount--;
                    if (currentRollCount <= 0)
                    {
                        this.rollEnable = false;
                    }
                    else
                    {
                        Roll();
                    }
                    mRollDone = true;
                }
                // Runs after a chained Roll has reset the factor to 0, so the next step begins at
                // lerpValue.
                this.mCurrentLerpPos += lerpValue;
                this.mUpdateTimer = 0f;
            }

            
        }
    }

    public bool rollEnable = false;

    /// <summary>
    /// Shared handler for every item: delta.y is truncated to an int and negated, so dragging up
    /// gives direction -1 and a drag under one unit keeps the last direction.
    /// </summary>
    void OnMenuItemDraged(int index, Vector2 delta, float fs)
    {
        print("Strength: " + Convert.ToString(fs));
        RollMenu((int)delta.y * -1, fs);
    }

    /// <summary>
    /// Shifts every item one slot in currentRollDirection, wrapping within 0 to itemCount-1 (with
    /// 6, index 5 plus 1 becomes 0 and 0 minus 1 becomes 5), copies that slot's targets, then
    /// restarts the timer and factor so Update begins a fresh step.
    /// </summary>
    public void Roll()
    {
        int dir = currentRollDirection;
        for (int i = 0; i < this.mArrayItemData.Count; i++)
        {
            CircleMenuItemData itemData = this.mArrayItemData[i];
            if (itemData != null)
            {
                itemData.itemIndex += dir;
                if (itemData.itemIndex > itemCount - 1)
                {
                    itemData.itemIndex = 0;
                }
                if (itemData.itemIndex < 0)
                {
                    itemData.itemIndex = itemCount - 1;
                }

                if ((itemData.itemIndex >= 0) && (itemData.itemIndex <= 4))
                {
                    itemData.nextPos = this.mItemPos[itemData.itemIndex];
                    itemData.nextScale = this.mItemScale[itemData.itemIndex];
                    itemData.nextAlpha = this.mItemAlpha[itemData.itemIndex];
                }
                else
                {
                    itemData.nextPos = Vector3.zero;
                    itemData.nextScale = 0.1f;
                    itemData.nextAlpha = 0f;
                }
            }
        }
        this.rollEnable = true;
        mRollDone = false;
        // Called to reset the real-time baseline, so the first tick doesn't count the time since
        // the previous roll.
        base.UpdateRealTimeDelta();
        this.mUpdateTimer = 0f;
        this.mCurrentLerpPos = 0f;
    }

    
}
