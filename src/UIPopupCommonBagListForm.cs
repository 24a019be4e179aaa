using UnityEngine;

/// <summary>
/// Common bag list popup; clicking its goods page (rich items) tells the shop to fetch the goods.
/// </summary>
public class UIPopupCommonBagListForm : UIPopupBase
{
    public delegate void Delegate_PageClicked();
    public static event Delegate_PageClicked EvnPageClicked_RichItem;

    public GameObject mBtnPageRichItem;

    void Awake()
    {
        UIEventListener.Get(mBtnPageRichItem).onClick = OnClickPageRichItem;
    }

    private void OnClickPageRichItem(GameObject go)
    {
        if (EvnPageClicked_RichItem != null)
        {
            EvnPageClicked_RichItem();
        }
    }
}
