using UnityEngine;

public class UIBagBase : MonoBehaviour
{
    public virtual void SetParam(object param) { }
    public virtual void ShowControls() { }
    public virtual void LoadResource() { }
    public virtual void DoInitUILogic() { }
}
