/*
 * One wheel entry that reports vertical drags with their speed and lets the menu set its position,
 * scale, alpha and clickability. Start gathers the child textures, the two named dynamic images
 * and the DynImage_Left box collider. OnPress starts a real-time timer, and OnDrag divides the
 * drag distance by that time before raising EvnItemDraged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OCircleMenuItem : IgnoreTimeScale
{
    public delegate void Delegate_OnItemDraged(int index, Vector2 delta, float strength);
    
    public event Delegate_OnItemDraged EvnItemDraged;

    // 測試模式
    private bool mTestMode = false;
    public float test_scale = 1f;
    public bool test_dragable = true;

    /// <summary>
    /// Last value given to SetItemAlpha, which the menu reads as the starting point of each blend;
    /// SetAlpha doesn't update it.
    /// </summary>
    private float mCurrentAlpha = 0f;

    private List<UITexture> mTextures = new List<UITexture>();
    private Collider mDragCollider;
    private ODynamicImage mLDynamicImage;
    private ODynamicImage mRDynamicImage;
    private UIManager mChangeScene;
    private BoxCollider mChangeSceneCollider;
    private int mIndex = -1;
    public float CurrentAlpha
    {
        get { return mCurrentAlpha; }
    }
    public int ItemIndex 
    {
        get { return mIndex; }
        set { mIndex = value; }
    }

    void Start()
    {
        UITexture[] textures = this.GetComponentsInChildren<UITexture>();
        foreach (UITexture texture in textures)
        {
            mTextures.Add(texture);
        }
        ODynamicImage[] _images = GetComponentsInChildren<ODynamicImage>();
        foreach (ODynamicImage _img in _images)
        {
            if (_img.name.CompareTo("DynImage_Left") == 0)
            {
                mLDynamicImage = _img;
            }
            if (_img.name.CompareTo("DynImage_Right") == 0)
            {
                mRDynamicImage = _img;
            }
        }
        mChangeScene = GetComponentInChildren<UIManager>();
        // The item's own collider is the drag target, while the DynImage_Left box collider found
        // below is the click target that SetCollider toggles.
        mDragCollider = GetComponent<Collider>();
        BoxCollider[] _colliders = GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider _c in _colliders)
        {
            if (_c.name.CompareTo("DynImage_Left") == 0)
            {
                mChangeSceneCollider = _c;
            }
        }
    }

    void Update()
    {
        if (mTestMode)
        {
            SetItemScale(test_scale);
            SetDragable(test_dragable);
        }

        if (mStartTimer)
        {
            mDragTimer += base.UpdateRealTimeDelta();
        }
    }

    public void SetItemScale(float fScale)
    {
        this.transform.localScale = new Vector3(fScale, fScale, fScale);
    }

    public void SetItemPos(Vector3 vPos)
    {
        this.transform.localPosition = vPos;
    }

    public void SetItemAlpha(float a)
    {
        mCurrentAlpha = a;
        foreach (UITexture tex in mTextures)
        {
            if (tex != null)
            tex.alpha = (float)a;
        }
    }

    public void SetButtonImage(string buttonImageName)
    {
        if ((buttonImageName != null) && (mLDynamicImage != null))
        {
            mLDynamicImage.SetTexture(buttonImageName);
        }
    }

    public void SetButtonTextImage(string buttonTextImageName)
    {
        if ((buttonTextImageName != null) && (mRDynamicImage != null))
        {
            mRDynamicImage.SetTexture(buttonTextImageName);
        }
    }

    /// <summary>
    /// Calls Start first so the textures are gathered even when the menu's Start runs before this
    /// item's; each call adds the child textures to mTextures again.
    /// </summary>
    public void SetAlpha(float alpha)
    {
        this.Start();
        for (int i = 0; i < mTextures.Count; i++)
        {
            mTextures[i].alpha = alpha;
        }
    }

    public void SetCollider(bool bset)
    {
        if (mChangeSceneCollider != null)
        {
            mChangeSceneCollider.enabled = bset;
        }
    }


    bool mStartTimer = false;
    float mDragTimer = 0f;
    bool mDragEnable = false;

    /// <summary>
    /// A press starts timing the drag and resets the real-time baseline; a release stops the timer,
    /// zeroes it and makes later drags be ignored.
    /// </summary>
    void OnPress(bool pressed)
    {
        if (pressed)
        {
            mStartTimer = true;
            this.UpdateRealTimeDelta();
            mDragEnable = true;
        }
        else
        {
            mStartTimer = false;
            mDragTimer = 0f;
            mDragEnable = false;
        }
    }

    /// <summary>
    /// Strength is drag speed in units per second since the press, e.g. delta.y -12 after 0.04 s
    /// gives 300; a nonzero delta with no time yet gives infinity, which RollMenu clamps to full
    /// strength.
    /// </summary>
    void OnDrag(Vector2 delta)
    {
        print("DragValue: " + delta.ToString());
        if (mDragEnable)
        {
            if (EvnItemDraged != null)
            {
                EvnItemDraged(ItemIndex, delta, Mathf.Abs(delta.y) / mDragTimer);
            }
        }
    }

    public void SetDragable(bool dragable)
    {
        if (mDragCollider != null)
        {
            mDragCollider.enabled = dragable;
        }
    }

    /// <summary>
    /// Moves the item to a fixed spot well below the wheel's slot positions.
    /// </summary>
    public void ChangeImage()
    {
        transform.localPosition = new Vector3(27f, -700f, 0f);
    }
}
