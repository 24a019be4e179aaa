/*
 * Hosts the strength and ZhuanSheng child panels under a tab bar. Each button in btnList switches
 * UIManager to the UI type on its UIShowUIType, and the button whose panel matches the current UI
 * is highlighted. SetParam takes an object array that chooses the panel, the card given to that
 * panel's SetInfoByTeam, and the UI the back button returns to. btnList and panelList are paired
 * by index, and panelList positions 0 and 1 hold the UIStrength and UIZhuanSheng panels.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Script.Controls.NewUICode.Main;

namespace Assets.Script.Controls.NewUICode.Strength
{
    class UIStrengthBack : UIPopupBase
    {
        public List<GameObject> btnList = new List<GameObject>();
        public List<GameObject> panelList = new List<GameObject>();
        /// <summary>
        /// Values are used as indexes into panelList, so their order must match that list.
        /// </summary>
        public enum TopBar
        {
            TopBar_Strength,
            TopBar_ZhuanSheng
        }
        public GameObject btnBack;
        [HideInInspector]
        public NewCardInstanceInfo m_CurNewCardInstanceCard = null;

        private GameObject mPreClickBtn;
        /// <summary>
        /// Screen the back button returns to. It defaults to HomePage and is reset to HomePage
        /// after every back click.
        /// </summary>
        SanGuo.Common.GameUIType type = SanGuo.Common.GameUIType.HomePage;
        public override void ShowControls()
        {
            base.ShowControls();
            foreach (var obj in btnList)
            {
                if (obj != null)
                {
                    UIEventListener.Get(obj).onClick = this.OnClickChangePanel;
                }
            }

            if (btnBack != null)
            {
                UIEventListener.Get(btnBack).onClick = this.OnClickBack;
            }
        }

        /// <summary>
        /// Sets m_bFromTeamPanel only when returning to TeamFirst, then resets type so that a later
        /// back click goes home unless SetParam sets it again.
        /// </summary>
        void OnClickBack(GameObject go)
        {
            NewCardManager.GetInst().m_bFromTeamPanel = type == SanGuo.Common.GameUIType.TeamFirst;

            UIManager.GetIns().ShowUI(type);
            type = SanGuo.Common.GameUIType.HomePage;
        }

        /// <summary>
        /// Highlights the button whose paired panel's UIType equals UIManager's current UI and
        /// unhighlights the rest; btnList needs at least as many entries as panelList.
        /// </summary>
        public override void ChangeChild(UIChildPopup uiChildPopup)
        {
            for(int i = 0;i < panelList.Count; i ++)
            {
                SanGuo.Common.GameUIType curType = UIManager.GetIns().CurShowUI;
                SanGuo.Common.GameUIType panelType = panelList[i].GetComponent<UIChildPopup>().UIType;
                
                if (curType == panelType)
                {
                    UIHelper.ShowPanel(btnList[i], true); 
                }
                else
                {
                    UIHelper.ShowPanel(btnList[i], false);
                }
            }
        }

        // 隐藏所有面板
        protected void HideAllPanel()
        {
            foreach (var obj in panelList)
            {
                if (obj != null)
                {
                    obj.SetActive(false);
                }
            }
        }

        // 改变面板
        protected void OnClickChangePanel(GameObject sender)
        {
            // The sender must carry a UIShowUIType.
            UIShowUIType uiShowUIType = sender.GetComponent<UIShowUIType>();

            UIManager.GetIns().ShowUI(uiShowUIType.UIType);
            // Only StrengthUP and ReLive push the current card into their panel.
            if(uiShowUIType.UIType == SanGuo.Common.GameUIType.StrengthUP)
            {
                panelList[0].GetComponent<UIStrength>().SetInfoByTeam(m_CurNewCardInstanceCard);
            }
            else if (uiShowUIType.UIType == SanGuo.Common.GameUIType.ReLive)
            {
                panelList[1].GetComponent<UIZhuanSheng>().SetInfoByTeam(m_CurNewCardInstanceCard);
            }
        }

        // 显示指定主界面
        public void showUIPanel(TopBar topBar)
        {
            // An out-of-range topBar changes no panel, but the buttons are still updated, and each
            // button needs a UIStrengthTop for the comparison.
            if ((int)topBar < panelList.Count)
            {
                HideAllPanel();
                if (panelList[(int)topBar] != null)
                {
                    panelList[(int)topBar].SetActive(true);
                }
            }
            foreach (var obj in btnList)
            {
                if (obj.GetComponent<UIStrengthTop>().TopBar == topBar)
                {
                    UIHelper.ShowPanel(obj, true);
                }
                else
                {
                    UIHelper.ShowPanel(obj, false);
                }
            }
        }

        public GameObject getPanel(TopBar topBar)
        {
            return panelList[(int)topBar];
        }

        /// <summary>
        /// Expects an object[] of up to three entries: [0] a bool choosing strength (false or
        /// missing picks ZhuanSheng), [1] the card, and [2] a boxed int cast to GameUIType for the
        /// back button. A missing entry keeps the stored value. Example: { true, card, null } shows
        /// strength for the card and keeps the previous back target.
        /// </summary>
        public override void SetParam(object param)
        {
            base.SetParam(param);

            if (param != null)
            {
                object[] p = (object[])param;
                if (p == null) return;
                bool IsStrength = false;
                if (p.Length > 0 && p[0] != null)
                {
                    IsStrength = (bool)p[0];
                }
                if (p.Length > 1 && p[1] != null)
                {
                    m_CurNewCardInstanceCard = (NewCardInstanceInfo)p[1];
                }
                if (p.Length > 2 && p[2] != null)
                {
                    type = (SanGuo.Common.GameUIType)(int)p[2];
                }
                if (IsStrength)
                {
                    showUIPanel(TopBar.TopBar_Strength);
                    panelList[0].GetComponent<UIStrength>().SetInfoByTeam(m_CurNewCardInstanceCard);
                }
                else
                {
                    showUIPanel(TopBar.TopBar_ZhuanSheng);
                    panelList[1].GetComponent<UIZhuanSheng>().SetInfoByTeam(m_CurNewCardInstanceCard);
                }
            }
        }

    }
}
