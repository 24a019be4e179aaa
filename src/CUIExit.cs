/*
 * Keeps an exit dialog across scene loads and wires its buttons: exit quits and hides it, cancel
 * only hides it.
 */
using UnityEngine;

public class CUIExit : MonoBehaviour
{
    public CUIButtonMessage m_BtnExit;
    public CUIButtonMessage m_BtnCancel;
    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(this);
        // Either button may be left unassigned.
        if (m_BtnCancel != null)
        {
            m_BtnCancel.Finish = OnCancel;
        }
        if (m_BtnExit != null)
        {
            m_BtnExit.Finish = OnQuit;
        }
    }

    void OnQuit()
    {
        Application.Quit();
        // Hiding still closes the dialog where Quit is ignored, as in the Unity editor.
        this.gameObject.SetActive(false);
    }
    
    void OnCancel()
    {
        this.gameObject.SetActive(false);
    }
}
