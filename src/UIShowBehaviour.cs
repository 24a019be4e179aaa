/*
 * Show and hide strategies for a popup: each subclass holds the UIPopupBase it drives and either
 * slides it in from the side or just toggles it at VisiblePos.
 */
using System;
using UnityEngine;

//控制PopUp UI的显示和隐藏。
public abstract class UIShowBehaviour
{
	
	protected UIPopupBase m_popupBase;
	
	public UIShowBehaviour()
	{
	}
	
	public UIShowBehaviour(UIPopupBase go) {
		this.m_popupBase = go;
	}
	
	public virtual void Show() {
	}
	
	public virtual void Hide() {
	}
}

//界面从一边飞入.
public class UIShowFly : UIShowBehaviour {
	public UIShowFly(UIPopupBase popup) {
		this.m_popupBase = popup;
	}
	
	public override void Show ()
	{
		base.Show ();
		
		m_popupBase.gameObject.SetActive(true);
		TweenPosition twPos = m_popupBase.gameObject.GetComponent<TweenPosition>();
		if(twPos != null)
		{
			//Destroy 不是立即销毁对象，而是被压入一个队列，当update完成后才真正销毁。所以接下来如果再add会发现已经有这个Component了
			UnityEngine.Object.Destroy(twPos);
		}
		
		twPos = m_popupBase.gameObject.AddComponent<TweenPosition>();
		
		// Starts 2000 units to the right of VisiblePos and slides to it in 0.2 seconds.
		twPos.from = new Vector3(m_popupBase.VisiblePos.x + 2000, m_popupBase.VisiblePos.y, m_popupBase.VisiblePos.z);
		twPos.to = m_popupBase.VisiblePos;
		twPos.duration = 0.2f;
		twPos.enabled = true;
	}
	
	public override void Hide ()
	{
		base.Hide ();
		
		// Hiding has no tween; the popup is deactivated at once.
		m_popupBase.gameObject.SetActive(false);
	}
}

//界面切换，直接显示或隐藏。
public class UIShowHide : UIShowBehaviour
{
	public UIShowHide(UIPopupBase go) {
		this.m_popupBase = go;
	}
	
	public override void Show ()
	{
		// Resets to VisiblePos so the popup appears there wherever it was moved before.
		m_popupBase.gameObject.transform.localPosition = m_popupBase.VisiblePos;
		m_popupBase.gameObject.SetActive(true);
	}
	
	public override void Hide ()
	{
		m_popupBase.gameObject.SetActive(false);
	}
	
	private void HideFinish() {
	}
}
