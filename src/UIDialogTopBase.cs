/*
 * Top-layer dialog whose close just deactivates it, without animation or onClose.
 */
using UnityEngine;

public class UIDialogTopBase : UIDialogBase
{

    public virtual void SetParam(object param)
    {

    }

    protected override void OnClose(SelectType selectType)
    {
        gameObject.SetActive(false);
    }
}
