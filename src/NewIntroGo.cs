/*
 * Broadcasts this button's GOStep on click through a static event, which NewIntro passes to
 * OnGoStep.
 */
using UnityEngine;

public class NewIntroGo : MonoBehaviour 
{
    public int GOStep = 0;

    public delegate void Delegate_NewIntroGO(int goStep);
    public static event Delegate_NewIntroGO EvnNewIntroGO;

	void OnClick () 
	{
        if (EvnNewIntroGO != null)
        {
            EvnNewIntroGO(GOStep);
        }
	}
}
