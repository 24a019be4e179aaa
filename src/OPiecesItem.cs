/*
 * Drives one clickable entry in a draggable list: it shows a name in a child label, can set a back
 * image, and reports its genCardID through the static EvnPiecesItemClicked event when a press is
 * released. RefreshData stores the id and text and SetBackImage sets the texture; both find their
 * child controls themselves, so they work before Start has run.
 */
using UnityEngine;

public class OPiecesItem : MonoBehaviour
{
    public UILabel mLabelName;
    public UIDraggablePanel mUIDraggablePanel;
    private ODynamicImage mDynImg_BackImage;
    private bool mInit = false;

    // delegate
    public delegate void Delegate_PiecesItem_Clicked(int genCardId);
    /// <summary>
    /// Static, so every item raises the same event and listeners tell items apart by the id passed.
    /// </summary>
    public static event Delegate_PiecesItem_Clicked EvnPiecesItemClicked;

    private string mDynImgName = "BackImage";

    // id
    public int genCardID = -1;

    void Start()
    {
        mLabelName = GetComponentInChildren<UILabel>();
    }

    void Update()
    {
    }

    /// <summary>
    /// Finds the child ODynamicImage named by mDynImgName once; if several match, the last one
    /// found is kept, and children added after the first call are never picked up.
    /// </summary>
    void InitCtrls()
    {
        if (!mInit)
        {
            ODynamicImage[] imgs = GetComponentsInChildren<ODynamicImage>();
            foreach (ODynamicImage img in imgs)
            {
                if (img != null)
                {
                    if (img.name.CompareTo(mDynImgName) == 0)
                    {
                        mDynImg_BackImage = img;
                    }
                }
            }
            mInit = true;
        }
    }

    /// <summary>
    /// The event is raised on release (bPressed false), passing the id set by RefreshData, or -1 if
    /// none was set.
    /// </summary>
    void OnPress(bool bPressed)
    {
        if (!bPressed)
        {
            if (EvnPiecesItemClicked != null)
            {
                EvnPiecesItemClicked(genCardID);
            }
        }
    }

    public void RefreshData(string name, int genID)
    {
        genCardID = genID;
        if (mLabelName == null)
        {
            mLabelName = GetComponentInChildren<UILabel>();
        }
        if (mLabelName != null)
        {
            mLabelName.text = name;
        }
    }

    public void SetBackImage(string textureName)
    {
        InitCtrls();
        if (mDynImg_BackImage != null)
        {
            mDynImg_BackImage.SetTexture(textureName);
        }
    }
}
