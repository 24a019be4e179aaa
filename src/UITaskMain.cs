/*
 * Switches the child panel shown inside this popup when a tab button is clicked, sliding the
 * current panel out to the left and the next one in from the right with iTween. ClickChangeUI
 * reads the target type from the clicked button and finds the panel matching UIManager's current
 * type. It then tweens that panel to x = -2, and the tween's completion calls EndMove with the
 * target type. EndMove asks UIManager to show the new type and slides the new panel from x = 2 to
 * 0. The moving flag ignores further clicks between the two steps, and ChangeChild swaps button
 * backgrounds to mark the active tab.
 */
using UnityEngine;
using System.Collections;
using SanGuo.Common;
using System.Collections.Generic;

public class UITaskMain : UIPopupBase {
    public UIWlvrChapter uiWlvr;
    public List<GameObject> objBtns = new List<GameObject>();
    public List<UISprite> objBtnsBg = new List<UISprite>();
    public string[] m_objBtnBgName;
    public List<GameObject> objPanels = new List<GameObject>();

    /// <summary>
    /// Set when a slide-out starts and cleared in EndMove, so a click that arrives while a
    /// transition is running is dropped rather than queued.
    /// </summary>
    bool moving;
    // Use this for initialization
    void Start() {
        // Each button needs a UIShowUIType component, because ClickChangeUI reads the target UI
        // type from the clicked object.
        foreach (var item in objBtns) {
            UIEventListener.Get(item).onClick += ClickChangeUI;
        }
    }

    /// <summary>
    /// 按钮改变UI
    /// </summary>
    /// <param name="obj"></param>
    void ClickChangeUI(GameObject obj) {
        var curShow = UIManager.GetIns().CurShowUI; var newShow = obj.GetComponent<Assets.Script.Controls.NewUICode.Main.UIShowUIType>().UIType;
        // Clicking the tab that is already shown returns before moving is set, so it never blocks
        // later clicks.
        if (curShow == newShow) return;
        if (!moving) moving = true;
        else return;

        GameObject curObj = null;
        // The last panel whose UIChildPopup type equals the current UI type is the one that slides
        // out.
        for (int i = 0; i < objPanels.Count; i++) {
            var type = objPanels[i].GetComponent<UIChildPopup>().UIType;
            if (curShow == type) {
                curObj = objPanels[i];
            }

        }

        Hashtable tween = new Hashtable();
        tween.Add(iTween.Position, new Vector3(-2, curObj.transform.position.y, curObj.transform.position.z));
        tween.Add(iTween.OnCompleteTarget, this.gameObject);
        tween.Add(iTween.OnComplete, "EndMove");
        // The target type rides along with the tween, so EndMove receives it as its parameter when
        // the slide-out finishes.
        tween.Add(iTween.OnCompleteParams, newShow);
        tween.Add("easetype", iTween.EaseType.linear);
        tween.Add(iTween.Times, .15);

        iTween.MoveTo(curObj, tween);
    }

    public void EndMove(GameUIType type) {
        GameObject curObj = null, newObj = null;
        for (int i = 0; i < objPanels.Count; i++) {
            var t = objPanels[i].GetComponent<UIChildPopup>().UIType;
            // CurShowUI is read here before ShowUI below changes it, so curObj is still the panel
            // that just slid out.
            if (UIManager.GetIns().CurShowUI == t) {
                curObj = objPanels[i];
            } else if (type == t) {
                newObj = objPanels[i];
            }
        }
        UIManager.GetIns().ShowUI(type, null);

        // The outgoing panel is put back at x = 0 once hidden, and the incoming one starts at x =
        // 2 so it slides in over 0.15 s, mirroring the slide-out.
        curObj.transform.position = new Vector3(0, curObj.transform.position.y, curObj.transform.position.z);
        newObj.transform.position = new Vector3(2, newObj.transform.position.y, newObj.transform.position.z);

        Hashtable tween = new Hashtable();
        tween.Add(iTween.Position, new Vector3(0, newObj.transform.position.y, newObj.transform.position.z));
        tween.Add(iTween.Times, .15);
        tween.Add("easetype", iTween.EaseType.linear);
        iTween.MoveTo(newObj, tween);
        // Cleared as soon as the slide-in starts, so a new click can begin while this tween is
        // still running.
        moving = false;
    }

    public override void ChangeChild(UIChildPopup uiChildPopup) {
        var curShow = UIManager.GetIns().CurShowUI;
        for (int i = 0; i < objBtns.Count; i++) {
            var type = objBtns[i].GetComponent<Assets.Script.Controls.NewUICode.Main.UIShowUIType>().UIType;
            // objBtnsBg and m_objBtnBgName must line up with objBtns by index: name 0 is the
            // active tab's background and name 1 is used for every other tab.
            if (curShow == type) {
                objBtnsBg[i].spriteName = m_objBtnBgName[0];
            } else {
                objBtnsBg[i].spriteName = m_objBtnBgName[1];
            }
        }
    }

    #region override
    public override void LoadResource() {
        ShowControls();

    }

    IEnumerator WaitForLoadResource() {
        yield return new WaitForSeconds(0);

        uiWlvr.LoadResourceMethod();
    }

    public override void FirstControls() {
        base.FirstControls();

        uiWlvr.FirstControlsMethod();
    }

    public override void ShowControls() {
        base.ShowControls();


        uiWlvr.ShowControlsMethod();
    }
    #endregion
}
