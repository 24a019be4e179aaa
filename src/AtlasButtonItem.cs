/*
 * Changes a button's look by showing one of two child objects named Up and Down, which are found
 * once in Start.
 */
using UnityEngine;

public class AtlasButtonItem : MonoBehaviour {

    Component GODown;
    Component GOUp;
    void Start()
    {
        // With includeInactive, inactive children are found as well. If several share a name, the
        // last one wins.
        Component[] cps = GetComponentsInChildren<Component>(true);
        foreach(Component i in cps)
        {
            if(i.name.CompareTo("Down") == 0)
            {
                GODown = i;
            }
            if (i.name.CompareTo("Up") == 0)
            {
                GOUp = i ;
            }
        }
    }

    public void SetButtonState(int type)
    {
        switch(type)
        {
        // 0 shows Down and 1 shows Up; other values leave both unchanged. Start must have run
        // first so that both children are assigned.
        case 0:
            GOUp.gameObject.SetActive(false);
            GODown.gameObject.SetActive(true);
            break;
        case 1:
            GOUp.gameObject.SetActive(true);
            GODown.gameObject.SetActive(false);
            break;

        default:
            break;
        }
    }
    
    void Update()
    {
        
    }
}
