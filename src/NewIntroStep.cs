/*
 * Raises a static event on click with NIStep and NIBef, which both overlay classes pass to
 * EndOneStep; NIBef defaults to 4.
 */
using UnityEngine;

public class NewIntroStep : MonoBehaviour 
{
    public int NIStep = 0;
    public int NIBef = 4;
    public delegate void Delegate_NewIntroStep(int niStep, int niBef);
    public static event Delegate_NewIntroStep EvnNewIntroStep;

	void OnClick () 
	{
        if (EvnNewIntroStep != null)
        {
            EvnNewIntroStep(NIStep, NIBef);
        }
    }
}
