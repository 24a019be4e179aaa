/*
 * Raises a static event with itself when a press is released; listeners get the button and can
 * read its ButtonIndex.
 */
using UnityEngine;

public class OGridButton : MonoBehaviour
{
    public int ButtonIndex = 0;
    public delegate void Delegate_GridButton_Pressed(OGridButton button);

    public static event Delegate_GridButton_Pressed EvnGridButtonPressed;
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void OnPress(bool bPress)
    {
        if (!bPress)
        {
            if (EvnGridButtonPressed!=null)
            {
                EvnGridButtonPressed(this);
            }
        }
    }
}
