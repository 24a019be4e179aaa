using UnityEngine;

/// <summary>
/// Popup menu whose buttons each open the screen named by their UIShowUIType component.
/// </summary>
public class UIMenu : UIPopupBase
{
    public GameObject[] buttons;
	public UITable m_Table;

    void Start()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            UIEventListener.Get(buttons[i]).onClick = ButtonUI;
        }
    }

    public GameObject m_objectBindUser;

    void OnEnable()
    {
        // The bind-user entry is only hidden here, never shown again, so it stays hidden once the
        // login is no longer a guest.
        if (!SanGuoC_.loginConfig.IsGetGuestState())
        {
            m_objectBindUser.SetActive(false);
        }

		if(m_Table != null)
		{
			// Asks NGUI to relay out the table on each enable, since children may have been
			// toggled while hidden.
			m_Table.repositionNow = true;
		}
    }

    void ButtonUI(GameObject obj)
    {
        Assets.Script.Controls.NewUICode.Main.UIShowUIType ss = obj.GetComponent<Assets.Script.Controls.NewUICode.Main.UIShowUIType>();
        // Every button must carry UIShowUIType; an Unknow button falls back to the home page. The
        // chat window and the ranking are opened by their own openers, which fill them.
        if (ss.uiType == SanGuo.Common.GameUIType.ChatWindow)
        {
            ChatManager.instance.OpenWindow();
        }
        else if (ss.uiType == SanGuo.Common.GameUIType.Rank)
        {
            // The ranking opens on the ladder's list, which its request brings (LadderList).
            CharacterManager.GetInst().RequestRankList();
        }
        else if (ss.uiType != SanGuo.Common.GameUIType.Unknow)
        {
            UIManager.GetIns().ShowUI(ss.uiType, null);
        }
        else
        {
            UIManager.GetIns().ShowUI(SanGuo.Common.GameUIType.HomePage, null);
        }
    }
}
