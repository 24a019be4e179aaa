/*
 * Unity component that opens its configured UI type and, while enabled, keeps an optional
 * level-reward object active exactly when the character's mSecondLevelReward flag is set. OnEnable
 * refreshes once, then subscribes RefreshInfo to the main-player-info refresh event only if that
 * object is assigned; OnDisable unsubscribes under the same check, keeping registration paired.
 */
using UnityEngine;
using SanGuo.Common;
using Assets.Script.Controls.NewUICode.Main;

namespace Assets.Script.Controls.NewUICode.Main
{
    /// <summary>
    /// 显示UI类型脚本
    /// </summary>
    public class UIShowUIType : MonoBehaviour
    {
        public GameUIType uiType;

        public GameUIType UIType
        {
            get
            {
                return uiType;
            }
        }

        public GameObject m_objectLevelReward;

        void OnEnable()
        {
            // RefreshInfo ignores its parameter, so null is passed.
            RefreshInfo(null);
            if (null != m_objectLevelReward)
            {
                MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_RefreshMainPlayerInfo, RefreshInfo);
            }
        }

        void OnDisable()
        {
            if (null != m_objectLevelReward)
            {
                MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_RefreshMainPlayerInfo, RefreshInfo);
            }
        }

        void RefreshInfo(MsgEventParam param)
        {
            if (m_objectLevelReward != null)
            {
                m_objectLevelReward.SetActive(CharacterManager.GetInst().GetCharacterInfo().mSecondLevelReward);
            }
        }

        public void changeUI()
        {
            UIManager.GetIns().ShowUI(uiType, null);
            // For the shop type, ShowPanel(0) runs after ShowUI.
            if (uiType == GameUIType.ShopMain)
            {
                MallManager.GetInst().ShowPanel(0);
            }
        }
    }
}
