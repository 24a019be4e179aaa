using UnityEngine;

/// <summary>
/// Preview popup of a card piece; the close button hides it.
/// </summary>
public class UIPopupPieceCardPreviewForm : MonoBehaviour
{
    public GameObject mBtnClose;

    void Awake()
    {
        UIEventListener.Get(mBtnClose).onClick = OnClickClose;
    }

    private void OnClickClose(GameObject go)
    {
        gameObject.SetActive(false);
    }
}
