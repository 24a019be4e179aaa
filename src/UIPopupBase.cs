using UnityEngine;

public class UIPopupBase : MonoBehaviour
{
    public virtual void SetParam(object param) { }
    public virtual void SetParamWhenActive(object param) { }
    public virtual void ShowControls() { }
    public virtual void LoadResource() { }
    protected virtual void InitControls() { }
    public virtual void ChangeChild(UIChildPopup uiChildPopup) { }
    public virtual void FirstControls() { }
    public virtual void DoInitUILogic() { }
}
