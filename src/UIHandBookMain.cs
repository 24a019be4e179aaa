/*
 * Switches between the handbook's tab panels. Awake leaves active only the panel whose
 * UIChildPopup type is HandBookCard, and Start routes each button's click to UIManager with the
 * type on that button's UIShowUIType. ChangeChild then shows the panel matching UIManager's
 * current UI and highlights the button at the same index, so objBtns must line up with objPanels
 * and hold at least as many entries.
 */
using UnityEngine;
using System.Collections.Generic;
using SanGuo.Common;

public class UIHandBookMain : UIPopupBase
{

    //按钮面板对象
    public List<GameObject> objBtns = new List<GameObject>();
    //页面对象
    public List<GameObject> objPanels = new List<GameObject>();


    private void Awake()
    {
        foreach (GameObject obj in this.objPanels)
        {
            obj.SetActive(GameUIType.HandBookCard == obj.GetComponent<UIChildPopup>().UIType);
        }
    }
    void Start()
    {
        foreach (GameObject obj in objBtns)
        {
            UIEventListener.Get(obj).onClick = ClickChangeUI;
        }
    }

    private void ClickChangeUI(GameObject obj)
    {
        GameUIType temp = obj.GetComponent<Assets.Script.Controls.NewUICode.Main.UIShowUIType>().UIType;
        UIManager.GetIns().ShowUI(temp);
    }

    public override void ChangeChild(UIChildPopup uiChildPopup)
    {
        GameUIType temp = UIManager.GetIns().CurShowUI;

        for (int i = 0; i < objPanels.Count; i++)
        {
            GameUIType tempChild = objPanels[i].GetComponent<UIChildPopup>().UIType;
            bool isActive = temp == tempChild;
            UIHelper.ShowPanel(this.objBtns[i], isActive);
            objPanels[i].SetActive(isActive);
        }
    }
}
