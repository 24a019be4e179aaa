/*
 * Forwards NGUI press, drag and scroll messages from this object to a DragPage. The DragPage is
 * taken from a legacy hidden panel reference in Awake, or otherwise found among the parents in
 * Start. Each message is passed on only while this component is enabled, its object is active and
 * a DragPage is set.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DragPageContents : MonoBehaviour
{
	//////////////////////////////////////////////////////////////////////////////
	// Defines
	//////////////////////////////////////////////////////////////////////////////
    public DragPage mDragPage;

	/// <summary>
	/// Legacy serialized reference, used once in Awake and then cleared.
	/// </summary>
	[HideInInspector][SerializeField] GameObject panel;

	//////////////////////////////////////////////////////////////////////////////
	// Base Methods
	//////////////////////////////////////////////////////////////////////////////

	void Awake () 
	{
        // Legacy functionality
        if (panel != null)
        {
            if (mDragPage == null)
            {
                // Reuses a DragPage already on the panel, or adds one if there is none.
                mDragPage = panel.GetComponent<DragPage>();
                if (mDragPage == null) mDragPage = panel.gameObject.AddComponent<DragPage>();
            }
            // Clearing it stops the migration from running again on later loads.
            panel = null;
        }
	}

	// <summary>
	// Automatically search for components on the parent objects
	// </summary>
	void Start ()
	{
		if (mDragPage == null)
		{
			// Runs only if neither the inspector nor Awake supplied a DragPage.
			mDragPage = NGUITools.FindInParents<DragPage>(gameObject);
		}
	}

	//////////////////////////////////////////////////////////////////////////////
	// Public Event Response
	//////////////////////////////////////////////////////////////////////////////

	void OnPress (bool pressed)
	{
        if (enabled && gameObject.active && mDragPage != null)
        {
			// Press must reach DragPage before Drag, because it sets the drag plane.
			mDragPage.Press(pressed);
		}
	}

	void OnDrag (Vector2 delta)
	{
        if (enabled && gameObject.active && mDragPage != null)
        {
            mDragPage.Drag(delta);
		}
	}

	// <summary>
	// MouseScrollWheel is detected in the UICamera.
	void OnScroll (float delta)
	{
        if (enabled && gameObject.active && mDragPage != null)
        {
            mDragPage.Scroll(delta);
		}
	}
}
