/*
 * Shows either the Up or the Down child of this object to reflect a button state. Both children
 * are located lazily on first use rather than in Start, so SetButtonState works even if it is
 * called before Start.
 */
using UnityEngine;

public class ButtonState : MonoBehaviour 
{
    private GameObject mButtonDown;
    private GameObject mButtonUp;

    private bool mInit = false;

    string mButtonName_Down = "Down";
    string mButtonName_Up = "Up";
	void Start () 
    {
        
	}


    void InitControl()
    {
        // The search runs at most once, so a child that was missing at that time is never looked
        // up again.
        if( mInit )
        {
            return;
        }

        // Inactive children are searched as well, so Up and Down are found whichever is shown.
        Component[] cps = GetComponentsInChildren<Component>(true);
        foreach (Component i in cps)
        {
            if (i != null && i.name.CompareTo(mButtonName_Down) == 0)
            {
                mButtonDown = i.gameObject;
            }

            if (i != null && i.name.CompareTo(mButtonName_Up) == 0)
            {
                mButtonUp = i.gameObject;
            }
        }

        mInit = true;
    }

    public void SetButtonState(int type)
    {

        InitControl();
        // The codes differ from AtlasButtonItem: 1 shows Up and 2 shows Down, while any other
        // value, including 0, changes nothing.
        switch (type)
        {
            case 1:
                {
                    mButtonUp.SetActive(true);
                    mButtonDown.SetActive(false);
                    break;
                }

            case 2:
                {
                    mButtonUp.SetActive(false);
                    mButtonDown.SetActive(true);
                    break;
                }
            default:
                break;
        }
    }


	

	// Update is called once per frame
	void Update () {
	
	}
}
