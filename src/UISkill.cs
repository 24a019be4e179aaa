/*
 * Switches between tabbed child panels. Each button in panelBtnObj asks UIManager to show the UI
 * type stored on its UIShowUIType component, and ChangeChild then marks the one button whose
 * paired panelObj entry has the same type as UIManager's current UI. The two arrays are matched by
 * index, so panelBtnObj needs at least as many entries as panelObj.
 */
using UnityEngine;
using SanGuo.Common;
using Assets.Script.Controls.NewUICode.Main;

/// <summary>
/// 天赋界面切换
/// </summary>
public class UISkill : UIPopupBase
{
    public GameObject[] panelBtnObj;
    public GameObject[] panelObj;

    void Start()
    {
        foreach ( GameObject item in panelBtnObj )
        {
            UIEventListener.Get( item ).onClick = ChangePanel;
        }
    }

    private void ChangePanel( GameObject obj )
    {
        GameUIType mtype = obj.GetComponent<UIShowUIType>().UIType;
        UIManager.GetIns().ShowUI( mtype );
    }

    public override void ChangeChild( UIChildPopup uiChildPopup )
    {
        for ( int i = 0; i < panelObj.Length; i++ )
        {
            GameUIType setType = UIManager.GetIns().CurShowUI;
            // The UI type is read from the panel's UIChildPopup and compared with whatever
            // UIManager is showing now, not with the uiChildPopup argument.
            GameUIType objType = panelObj[i].GetComponent<UIChildPopup>().UIType;
            if ( setType == objType )
            {
                UIHelper.ShowPanel( panelBtnObj[i], true, false );
            }
            else
            {
                UIHelper.ShowPanel( panelBtnObj[i], false, false );
            }
        }
    }

    public override void ShowControls()
    {
        base.ShowControls();

    }
}    
