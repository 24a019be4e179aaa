using UnityEngine;

/// <summary>
/// Preview popup of a hero card; the close button hides it.
/// </summary>
public class UIPopupRoleCardPreviewForm : MonoBehaviour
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
