using UnityEngine;

public class UIChildPopup : MonoBehaviour
{
    public virtual void InitControls() { }
    protected virtual void OnEnable() { }
    protected virtual void OnDisable() { }
    public virtual void SetParam(object param) { }
}
