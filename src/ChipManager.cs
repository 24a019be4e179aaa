/*
 * Lazily creates one shared ChipManager on the first GetInst call and returns that same object on
 * every later call; the private constructor keeps other code from making more.
 */
using Assets.Script.Common;


using SanGuo.Common;

    
using UnityEngine;

public class ChipManager
{

    private ChipManager() { }

    private static ChipManager instance = null;
    public static ChipManager GetInst()
    {
        if (instance == null)
        {
            instance = new ChipManager();
        }
        return instance;
    }

    public void RquestEquip()
    {

    }

}
