using UnityEngine;

/// <summary>
/// Backdrops laid behind a fight card: one shows while the card blocks, one when it dies.
/// </summary>
public class UIFightBack : MonoBehaviour
{
    public GameObject mBlockFightBack;
    public GameObject mDeadFightBack;

    public void ShowBlockFightBack()
    {
        CommonToolScript.SetGameObjectActive(mDeadFightBack, false);
        CommonToolScript.SetGameObjectActive(mBlockFightBack, true);
    }

    public void ShowDeadFightBack()
    {
        CommonToolScript.SetGameObjectActive(mBlockFightBack, false);
        CommonToolScript.SetGameObjectActive(mDeadFightBack, true);
    }

    public void HideFightBack()
    {
        CommonToolScript.SetGameObjectActive(mBlockFightBack, false);
        CommonToolScript.SetGameObjectActive(mDeadFightBack, false);
    }
}
