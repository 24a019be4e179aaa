using UnityEngine;

/// <summary>A button that calls the handler set in Finish when it is clicked.</summary>
public class CUIButtonMessage : MonoBehaviour
{
    public delegate void Delegate_Finish();

    public Delegate_Finish Finish;

    void OnClick()
    {
        if (Finish != null)
        {
            Finish();
        }
    }
}
