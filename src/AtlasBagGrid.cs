/*
 * Lays out a scrollable grid of card items. SetAtlasItem sorts the given cards and works out the
 * row count. RefreshGrid then fills mHtblPos with one position per cell, and SetAtlasItem clones
 * InstanceObject once per card, places clone i at cell i and fills the clone's child components
 * from the card. Each clone name is recorded in AtlasItemNames so CleanAtlasItem can later find
 * and destroy the clones and empty the position table. CleanAtlasItem must run between two
 * SetAtlasItem calls, because RefreshGrid adds keys starting at 0 and Hashtable.Add throws on a
 * key that is already present.
 */
using UnityEngine;
using System.Collections;

public class AtlasBagGrid : MonoBehaviour {
    public Transform InstanceObject;
    public Transform InstanceObjectParent;
    public float GridWidth;            
    public float GridHeight;            
    public float GridWidthOffset;      
    public float GridHeightOffset;     
    public int GridCount_h;            
    public int GridCount_v;            
    public UIDraggablePanel dragablePanel;  
    /// <summary>
    /// Maps a cell index (boxed int) to its boxed Vector2 offset; it is filled by RefreshGrid and
    /// emptied only by CleanAtlasItem.
    /// </summary>
    private Hashtable mHtblPos = new Hashtable();
    /// <summary>
    /// Names of every clone made since the last CleanAtlasItem, kept so the clones can be looked up
    /// again by name.
    /// </summary>
    public System.Collections.Generic.List<string> AtlasItemNames;
	///Start is only called once in the lifetime of the behaviour.
	void Start () {
	
	}

    /// <summary>
    /// Fills cells row by row, left to right: x grows by GridWidth per column and y falls by
    /// GridHeight per row. Example with GridCount_h 4, GridWidth 100 and GridHeight 120: index 6 is
    /// row 1, column 2, giving (200, -120).
    /// </summary>
    public void RefreshGrid()
    {
        // Running cell index, equal to row * GridCount_h + column.
        int idex = 0;
        Vector2 v2 = Vector2.zero;
        for (int i = 0; i < GridCount_v; i++)
        {
            for (int j = 0; j < GridCount_h; j++)
            {
                v2.x = j * GridWidth;
                v2.y = i * -GridHeight;
                mHtblPos.Add(idex++, v2);
            }
        }
    }
    /// <summary>
    /// Unboxes the stored position. An index that RefreshGrid did not add yields null, and the cast
    /// then throws, so index must stay below GridCount_h * GridCount_v.
    /// </summary>
    public Vector2 GetPos(int index)
    {
        return (Vector2)this.mHtblPos[index];
    }
    public void SetAtlasItem(System.Collections.Generic.List<NewCardInfo> cardInfos) 
    {
        // Sorts the caller's list in place, so both the caller's list and the cell order follow
        // this comparer.
        cardInfos.Sort(new SanGuo.Common.HeroCardInfoCompareByCardLevel());
        // Integer division plus one always leaves room for every card: 10 cards with GridCount_h 4
        // give 10/4 + 1 = 3 rows (12 cells), and 8 cards also give 3 rows, one of them empty.
        // GridCount_h must not be zero.
        GridCount_v = Mathf.Abs(cardInfos.Count / GridCount_h) + 1;
        RefreshGrid();
        if (cardInfos.Count > 0)
        {
            for (int i = 0; i<cardInfos.Count ; i++)
            {
                // Instantiate returns Object; the cast to Transform holds because the template is
                // itself a Transform.
                Transform trans = ((Transform)(GameObject.Instantiate(InstanceObject, this.transform.localPosition, this.transform.localRotation)));
                // Assigning parent keeps the clone's world transform, so the local position and
                // scale are set explicitly below, and the position passed to Instantiate is
                // overwritten.
                trans.parent = InstanceObjectParent.transform;
                // Template name plus list index makes each name unique within one fill, so
                // CleanAtlasItem can find every clone.
                trans.name = InstanceObject.name + System.Convert.ToString(i);
                AtlasItemNames.Add(trans.name);
                // x and y add the fixed offsets to the cell position, while z is taken from the
                // grid's own local position.
                trans.localPosition = new Vector3(GetPos(i).x + GridWidthOffset, GetPos(i).y + GridHeightOffset, this.transform.localPosition.z);
                trans.localScale = new Vector3(1, 1, 1);

                AtlasBagGridItem btn1 = trans.GetComponentInChildren<AtlasBagGridItem>();
                if (btn1 != null)
                {
                    // The item carries the card ID, not the cell index, and raises that value
                    // through its static click event when the press is released.
                    btn1.Index = cardInfos[i].mCardID;
                    btn1.UIDP = dragablePanel;
                }
                UILabel nameLable = trans.GetComponentInChildren<UILabel>();
                if (nameLable != null)
                {
                    nameLable.text = cardInfos[i].mCardName;
                }
                ODynamicImage headIcon = trans.GetComponentInChildren<ODynamicImage>();
                if (headIcon != null)
                {
                    headIcon.SetTexture(OldResourcesManger.GetInst().GetImageName(cardInfos[i].mHeadID, true));
                }
                OStarLevel startLevel = trans.GetComponentInChildren<OStarLevel>();
                if (startLevel != null)
                {
                    startLevel.StarLevel = NewCardManager.GetCardLevelByID(cardInfos[i].mCardID);
                }
            }
        }

    }
    public void SetAtlasItem(System.Collections.Generic.List<NewEquipmentCardInfo> cardInfos)
    {
        // Works like the hero-card overload except for the comparer and element type; the star
        // level is still looked up through NewCardManager by card ID.
        cardInfos.Sort(new SanGuo.Common.EquipmentCardInfoCompareByCardLevel());
        GridCount_v = Mathf.Abs(cardInfos.Count / GridCount_h) + 1;
        RefreshGrid();
        if (cardInfos.Count > 0)
        {
            for (int i = 0; i < cardInfos.Count; i++)
            {
                Transform trans = ((Transform)(GameObject.Instantiate(InstanceObject, this.transform.localPosition, this.transform.localRotation)));
                trans.parent = InstanceObjectParent.transform;
                trans.name = InstanceObject.name + System.Convert.ToString(i);
                AtlasItemNames.Add(trans.name);
                trans.localPosition = new Vector3(GetPos(i).x + GridWidthOffset, GetPos(i).y + GridHeightOffset, this.transform.localPosition.z);
                trans.localScale = new Vector3(1, 1, 1);

                AtlasBagGridItem btn1 = trans.GetComponentInChildren<AtlasBagGridItem>();
                if (btn1 != null)
                {
                    btn1.Index = cardInfos[i].mCardID;
                    btn1.UIDP = dragablePanel;
                }
                UILabel nameLable = trans.GetComponentInChildren<UILabel>();
                if (nameLable != null)
                {
                    nameLable.text = cardInfos[i].mCardName;
                }
                ODynamicImage headIcon = trans.GetComponentInChildren<ODynamicImage>();
                if (headIcon != null)
                {
                    headIcon.SetTexture(OldResourcesManger.GetInst().GetImageName(cardInfos[i].mHeadID, true));
                }
                OStarLevel startLevel = trans.GetComponentInChildren<OStarLevel>();
                if (startLevel != null)
                {
                    startLevel.StarLevel = NewCardManager.GetCardLevelByID(cardInfos[i].mCardID);
                }
            }
        }
    }
    /// clear datas

    public void CleanAtlasItem()
    {
        // Each recorded name is resolved with GameObject.Find, which returns only active objects.
        // Names that are not found are skipped but are still dropped from the list below.
        for (int i = 0; i < AtlasItemNames.Count; i++)
        {
            string name = AtlasItemNames[i];
            GameObject o = GameObject.Find(name);
            if ( o != null)
            {
                // Immediate destruction removes the old clones before a following SetAtlasItem
                // creates new ones with the same names in the same frame.
                GameObject.DestroyImmediate(o);
            }
        }             
        AtlasItemNames.Clear();
        // Emptying the table lets the next RefreshGrid add keys from 0 again without a
        // duplicate-key exception.
        mHtblPos.Clear();
    } 
	///Update is called once per frame
	void Update () {
	
	}  
}
