using UnityEngine;

/// <summary>
/// Small card preview popup; the close button hides it.
/// </summary>
public class UIPopupMiniCardPreviewForm : MonoBehaviour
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
