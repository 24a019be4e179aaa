/*
 * Keeps a drag icon under the current NGUI touch. GetWorldPos finds where the camera ray meets the
 * z = 0 plane. SetIcon copies the dragged object's scale and places the cursor, and OnDrag repeats
 * that placement on each move.
 */
using UnityEngine;

public class UIDragCursor : MonoBehaviour 
{
    private bool m_bShow;

    private NewDragItem dDragBeginItem; //开始拖动的item
    private GameObject spIcon;

    public bool Showing
    {
        get { return m_bShow; }
        set { m_bShow = value; }
    }

    public void OnDrag(Vector2 vDelta)
    {
        // Multiplies the world point by worldToLocalMatrix, then scales x and y by localScale and
        // fixes z at -200.
        gameObject.transform.localPosition =  (Vector3)(gameObject.transform.worldToLocalMatrix * (Vector4)GetWorldPos(UICamera.currentTouch.pos));
        gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x * gameObject.transform.localScale.x,
                                                         gameObject.transform.localPosition.y * gameObject.transform.localScale.y, 
                                                         -200);
    }

    public void SetIcon(GameObject sp)
    {
        // The scale is copied first so the position set below uses the new scale.
        gameObject.transform.localScale = sp.transform.localScale;
        gameObject.transform.localPosition = (Vector3)(gameObject.transform.worldToLocalMatrix * (Vector4)GetWorldPos(UICamera.currentTouch.pos));
        gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x * gameObject.transform.localScale.x,
                                                        gameObject.transform.localPosition.y * gameObject.transform.localScale.y,
                                                        -200);

        Showing = true;
    }

    public Vector3 GetWorldPos(Vector2 screenPos)
    {//相机射线位置
        Ray ra = UICamera.currentCamera.ScreenPointToRay(screenPos);
        //unity计算知识。
        float f = (-ra.origin.z) / ra.direction.z;
        return ra.GetPoint(f);
    }
}
