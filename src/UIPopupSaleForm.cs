using UnityEngine;

/// <summary>
/// Sale confirmation popup held by SanGuoC_; the close button hides it.
/// </summary>
public class UIPopupSaleForm : MonoBehaviour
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
