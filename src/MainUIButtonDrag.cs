using UnityEngine;
using SanGuo.Common;
using Assets.Script.Controls.NewUICode.Main;

/// <summary>
/// Row of the main screen's big buttons (children with UIShowUIType): dragging a button slides
/// the row sideways, releasing it centres the nearest button; the newbie guide turns dragging off
/// and centres the button it points at.
/// </summary>
public class MainUIButtonDrag : MonoBehaviour
{
    public bool mIsDrag = true;
    public float mMoveTime = 0.2f;

    private Vector3 mCenterPos;

    void Start()
    {
        mCenterPos = transform.localPosition;
        for (int i = 0; i < transform.childCount; i++)
        {
            UIEventListener listener = UIEventListener.Get(transform.GetChild(i).gameObject);
            listener.onDrag += OnDragButton;
            listener.onPress += OnPressButton;
        }
    }

    void OnDragButton(GameObject go, Vector2 delta)
    {
        if (!mIsDrag)
        {
            return;
        }
        transform.localPosition += new Vector3(delta.x, 0f, 0f);
    }

    void OnPressButton(GameObject go, bool isPressed)
    {
        if (isPressed || !mIsDrag)
        {
            return;
        }
        Transform nearest = null;
        float fMin = float.MaxValue;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            float fDis = Mathf.Abs(transform.localPosition.x + child.localPosition.x - mCenterPos.x);
            if (child.gameObject.activeSelf && fDis < fMin)
            {
                fMin = fDis;
                nearest = child;
            }
        }
        MoveToCenter(nearest);
    }

    /// <summary>Centres the button that opens type.</summary>
    public void SetSelectTarget(GameUIType type)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            UIShowUIType show = transform.GetChild(i).GetComponent<UIShowUIType>();
            if (show != null && show.UIType == type)
            {
                MoveToCenter(show.transform);
                return;
            }
        }
    }

    void MoveToCenter(Transform child)
    {
        if (child == null)
        {
            return;
        }
        Vector3 target = new Vector3(mCenterPos.x - child.localPosition.x, transform.localPosition.y, transform.localPosition.z);
        TweenPosition.Begin(gameObject, mMoveTime, target);
    }
}
