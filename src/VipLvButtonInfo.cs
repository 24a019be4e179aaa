/*
 * A clickable UI button for one VIP level. SetButtonInfo stores the level, writes "VIP n" to the
 * label and shows the normal background. A click, wired in Awake, passes the stored level to
 * m_DelButtonEvent when one is set. SetBtnBgState swaps which of the two background sprites is
 * visible.
 */
using UnityEngine;

/// <summary>
/// VIP等级按钮.
/// </summary>
public class VipLvButtonInfo: MonoBehaviour
{
    /// <summary>
    /// 按钮点击委托.
    /// </summary>
    public delegate void DeleGateBtnEvent(int vipLevel);

	/// <summary>
	/// 按钮VIP等级.
	/// </summary>
	public UILabel m_LabelBtnText;

	public UISprite m_SpriteBg1;

	public UISprite m_SpriteBg2;
	/// <summary>
	/// 公开委托.
	/// </summary>
	public DeleGateBtnEvent m_DelButtonEvent;
	/****************************private 变量*****************************/
	int m_iVipLevel;

    void Awake()
    {
        UIEventListener.Get(gameObject).onClick = OnClickLookInfo;
	}


    void OnClickLookInfo(GameObject sender)
    {
        if (m_DelButtonEvent != null)
        {
            // Before SetButtonInfo has run, the stored level is still 0, so 0 is what gets passed.
            m_DelButtonEvent(m_iVipLevel);
		}	
	}


    public void SetButtonInfo(int vipLevel)
    {
        m_iVipLevel = vipLevel;
        if (null != m_LabelBtnText)
        {
            m_LabelBtnText.text = "VIP " + vipLevel;
        }
        // Every newly assigned level starts un-highlighted.
        SetBtnBgState(false);
    }


    public void SetBtnBgState(bool isHighLight)
    {
        // Both sprites must be assigned, otherwise the call changes nothing.
        if(null != m_SpriteBg1 && null != m_SpriteBg2)
        {
            m_SpriteBg1.gameObject.SetActive(!isHighLight);
            m_SpriteBg2.gameObject.SetActive(isHighLight);
        }
    }
}
