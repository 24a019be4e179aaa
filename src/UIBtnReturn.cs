/*
 * On click it runs one of three return behaviours: hide an object, go back to the previous UI, or
 * open the nextUI.
 */
using UnityEngine;
using SanGuo.Common;

public class UIBtnReturn : MonoBehaviour
{

    public GameUIType nextUI;

    public GameObject hideObj;

    public ReturnType currentType = ReturnType.LastUI;

    void OnClick()
    {
        switch (currentType)
        {
            case ReturnType.HideUI:
                // With no hideObj set, the button's parent is hidden instead.
                if (!hideObj)
                {
                    transform.parent.gameObject.SetActive(false);
                }
                else
                {
                    hideObj.SetActive(false);
                }
                break;
            case ReturnType.LastUI:
                UIManager.GetIns().BackToPreUI();
                break;
            case ReturnType.NextUI:
                UIManager.GetIns().ShowUI(nextUI, null);
                break;
        }
    }
}
