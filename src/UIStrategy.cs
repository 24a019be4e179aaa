/*
 * Shows the loaded guide text and resets the draggable panel on the first Update after each
 * enable.
 */
using UnityEngine;

public class UIStrategy : UIPopupBase
{
    public UILabel labelContent;

    public GameObject dragCamera;

    bool isStart;
    void Start()
    {
        string str = StrategyManager.GetInstance().GetStrategy();
        labelContent.text = str;
    }

    void OnEnable()
    {
        isStart = true;
    }
    void Update()
    {
        if (isStart)
        {
            dragCamera.GetComponent<UIDraggablePanel>().ResetPosition();
            isStart = false;
        }
    }
}
