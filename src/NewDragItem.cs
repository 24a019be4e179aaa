/*
 * Lets an NGUI widget be dragged onto another slot, handling the press, drag and click messages
 * that UICamera sends it. The first drag event clones the widget into a cursor under the shared UI
 * root and dims the original. Releasing the press runs Drop, which resolves the target under
 * UICamera.lastHit, raises the drop event, removes the cursor and restores full alpha. Dragging
 * needs IsDragable to be true and isClickOnly to be false, and a drop of one item on another is
 * passed on only when both carry the same DragItemType other than EmNone.
 */
using UnityEngine;
using Assets.Script.Item;
using Assets.Script.Controls.NewUICode.Head;

[AddComponentMenu("NGUI/SanGuo/Drag & Drop Item")]
public class NewDragItem : MonoBehaviour
{
    /// <summary>
    /// 拖拽类型
    /// </summary>
    public enum EDragItemType
    {
        EmNone,
        EmTeamHero,
        EmWarcraftBook,
        EmEquipTreasure
    }

    #region  构造
    public event Delegate_Click EvnClickItem = null;
    public event Delegate_Press EvnPressItem = null;
    public event Delegate_DragDrop EvnDragItemDrop = null;
    public event Delegate_IsDropable EvnIsDropable = null;
    public event Delegate_Drag EvnDraging = null;
    public delegate void Delegate_Click(GameObject go);//事件响应函数的 申明格式
    public delegate void Delegate_Press(GameObject gbFrom);//事件响应函数的 申明格式
    public delegate bool Delegate_DragDrop(GameObject gbFrom, GameObject gbTo);//拖动参数事件 函数的 申明格式
    public delegate GameObject Delegate_IsDropable(GameObject goSelf, Vector3 mousePos);//事件响应函数的 申明格式
    public delegate void Delegate_Drag(GameObject dragGo);
    
    #endregion

    Transform mTrans ;
    /// <summary>
    /// Set by OnDrag and cleared by OnPress after Drop has run; Drop ignores a release unless it is
    /// set.
    /// </summary>
    bool mIsDragging = false;
    /// <summary>
    /// While set, OnDrag does nothing; OnPress clears it on every release, so it blocks dragging
    /// for the current press only.
    /// </summary>
    public bool isClickOnly = false;
    private bool m_bCanDrag = false;
    public bool IsDragable
    {
        get { return m_bCanDrag; }
        set { m_bCanDrag = value; }
    }

    private UIUserData mData = null;

    public UIUserData UserData
    {
        get
        {
            return gameObject.GetComponent<UIUserData>();
        }
    }

    private EDragItemType m_DragItemType = EDragItemType.EmNone;

    public EDragItemType DragItemType
    {
        get
        {
            return m_DragItemType;
        }
        set
        {
            m_DragItemType = value;
        }
    }

    /// <summary>
    /// The clone that follows the pointer; it is created on the first OnDrag of a press and is null
    /// while no drag is in progress.
    /// </summary>
    UIDragCursor mDragCursor;

    void Drop()
    {
        if (!m_bCanDrag || !mIsDragging) return;
        
        // The hit may be null when the pointer is released over nothing.
        Collider hit = UICamera.lastHit.collider;

        NewDragItem ii = null;
        NewDragItemContainer container =
            hit != null ? hit.gameObject.GetComponent<NewDragItemContainer>() : null;

        // On a container, the item inside it becomes the target, and hit is swapped to that item's
        // BoxCollider so the handler receives the item rather than the container.
        if (container != null)
        {
            ii = hit.gameObject.GetComponentInChildren<NewDragItem>();

            if (ii != null && ii.GetComponent<BoxCollider>() != null)
                hit = ii.GetComponent<BoxCollider>();
        }
        else
        {
            ii = hit != null ? hit.gameObject.GetComponent<NewDragItem>() : null;
        }
        // With no item under the pointer, the EvnIsDropable handler maps the touch position to a
        // target, and its result, which may be null, goes to EvnDragItemDrop; without that handler
        // nothing is reported.
        if (ii == null)
        {
            if (EvnIsDropable != null)
            {
                GameObject target = EvnIsDropable.Invoke(gameObject, UICamera.currentTouch.pos);
                if (EvnDragItemDrop != null)
                { 
                    EvnDragItemDrop.Invoke(gameObject, target);
                }
            }
        }
        else
        {
            if (m_DragItemType == ii.m_DragItemType && m_DragItemType != EDragItemType.EmNone)
            {
                EvnDragItemDrop.Invoke(gameObject,hit.gameObject);
            }
        }
        if (mIsDragging)
        {
            if (mDragCursor != null)
            {
                // Destroy takes effect at the end of the frame, so setting Showing on the next
                // line still reaches the live component.
                Destroy(mDragCursor.gameObject);
                mDragCursor.Showing = false;
                mDragCursor = null;
            }
                
            // Undoes the 0.5 fade that OnDrag applies.
            UIHelper.FadeAllChild(gameObject, 1f);
            
        }        
    }

    void Awake()
    {
        mTrans = transform;
        
        // Ensures a UIUserData component exists; the UserData property fetches it again on each
        // call.
        mData = gameObject.GetComponent<UIUserData>();
        if (mData == null) 
        {
            mData = gameObject.AddComponent<UIUserData>();
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (isClickOnly)
        {
            return;
        }
        if (!m_bCanDrag)
        {
            return;
        }
        // The clone copies every component and child of this widget, including this script; that
        // copy is destroyed below so the cursor does not act as a drag item itself.
        if (mDragCursor == null)
        {
            GameObject go = (GameObject)Instantiate(gameObject);
            
            go.transform.parent = UIManager.GetIns().m_gbAllUIParent.transform;

            go.name = "cursor";
                
            mDragCursor = go.AddComponent<UIDragCursor>();

            mDragCursor.SetIcon(gameObject);

            NewDragItem ndr = go.GetComponent<NewDragItem>();
            if (ndr != null)
            {
                Destroy(ndr);
            }
            if (m_DragItemType == EDragItemType.EmTeamHero)
            {
                
                // Copies the source's head info so the cursor shows the same hero.
                UIHead uiHero = go.GetComponent<UIHead>();
             
                if (uiHero != null)
                {
                    uiHero.SetShowHead(gameObject.GetComponent<UIHead>().mHeadInfo);
                }

                GameObject cardTex = UIHelper.GetChildByName(go, "sp_head", false, false);
                if (cardTex)
                {
                    cardTex.transform.localPosition = new Vector3(cardTex.transform.localPosition.x, cardTex.transform.localPosition.y, 100); //强制设置到最前面显示
                }
            }
            else if (m_DragItemType == EDragItemType.EmEquipTreasure)
            {
               
                UIEquipment equipIcon = go.GetComponent<UIEquipment>();
                if (equipIcon != null)
                {
                    // Gives the cursor the source's CurrInfo so it shows the same equipment.
                    equipIcon.InitEquipIconLv(gameObject.GetComponent<UIEquipment>().CurrInfo,false,true);
                }
                if (null != equipIcon.sprIcon)
                {
                     equipIcon.sprIcon.transform.localPosition= new Vector3(equipIcon.sprIcon.transform.localPosition.x, equipIcon.sprIcon.transform.localPosition.y, 100);
                }

            }
        }


        // Runs on every drag event, not only the first: the cursor moves by delta, the source
        // stays faded and EvnDraging fires each time.
        mDragCursor.OnDrag(delta);

        UIHelper.FadeAllChild(gameObject, 0.5f);

        if (EvnDraging != null)
        {
            EvnDraging(gameObject);
        }
        mIsDragging = true;
    }

    /// <summary>
    /// 鼠标左键 按下不松开
    /// </summary>
    /// <param name="isPressed"></param>
    void OnPress(bool isPressed)
    {
        if (!isPressed)
        {
            isClickOnly = false;
        }
        if (!m_bCanDrag)
        {
            return;
        }
        Collider c = collider;
        // With no click handler, the collider is off while pressed, so the hit at release can land
        // on what lies beneath this widget; with a click handler it stays on.
        if (c != null && ( EvnClickItem == null))
        {
            c.enabled = !isPressed; 
        }
        // Drop runs before mIsDragging is cleared because Drop returns early unless it is set.
        if (!isPressed && mIsDragging)
        {//鼠标抬起 且 鼠标处于拖拽状态 就  进入drop底捞
            Drop();
            mIsDragging = false;
        }
        if (EvnPressItem != null && isPressed)
        {
            EvnPressItem(gameObject);
        }
    }

    /// <summary>
    /// 鼠标左键 按压快速抬起
    /// </summary>
    void OnClick()
    {
      
        if (EvnClickItem != null)
        {
            EvnClickItem(gameObject);
        }
    }
    
    void OnDisable()
    {
        if (mDragCursor != null)
        {
            // Finds the cursor by the name "cursor" that OnDrag gives each clone, so disabling
            // mid-drag leaves no cursor behind.
            GameObject go = UIHelper.GetChildByName(UIManager.GetIns().m_gbAllUIParent, "cursor", false, false);
            if (go != null)
            {
                Destroy(go);
            }
            mDragCursor = null;
        }
    }
}
