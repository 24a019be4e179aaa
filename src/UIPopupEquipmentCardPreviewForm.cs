using UnityEngine;

/// <summary>
/// Preview popup of an equipment card; the close button hides it.
/// </summary>
public class UIPopupEquipmentCardPreviewForm : MonoBehaviour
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
