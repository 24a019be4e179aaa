/*
 * Routes UI events to two child button groups. Start picks the ButtonStateContents components
 * whose object names match the two configured names, and subscribes to UIPopupCombine's
 * choose-type event, which drives the second group.
 */
using UnityEngine;
using SanGuo.Common;

public class ButtonStateManager : MonoBehaviour {

	//按钮状态设定好的脚本，可以都挂载同一个GameObject下
	public	string		StateObjectName;//第1个按钮状态容器
	public	string		StateObjectName2;//第2个按钮状态容器
	
	private	ButtonStateContents		BSC;//第1个按钮状态容器
	private	ButtonStateContents		BSC2;//第2个按钮状态容器


	// Use this for initialization
	void Start ()
	{
		ButtonStateContents[]	childButtonState = gameObject.GetComponentsInChildren<ButtonStateContents>();

		foreach(ButtonStateContents obj in childButtonState)
		{
			if(obj != null)
			{
				if(obj.name.CompareTo(StateObjectName) == 0){
					BSC = obj;
				}
				if(obj.name.CompareTo(StateObjectName2) == 0){
					BSC2 = obj;
				}
			}
		}
			
		UIPopupCombine.EvnChooseType += ChangeComposeButton;

	}

	/// <summary>
	/// Only SelectHeroAndCountry and Strength act, and BSC must have been found.
	/// </summary>
	private void ChangeMainPageDownButton(GameUIType SceneType)
	{
		if(SceneType == GameUIType.SelectHeroAndCountry){
			BSC.ChangeButton(0);
		}
		if(SceneType == GameUIType.Strength){
			BSC.ChangeButton(2);
			if(BSC2!=null) BSC2.RefreshItemCollider();

		}
	}

	/// <summary>
	/// Maps choices to item states: 0, 1 and 4 show state 0, 2 shows state 1 and 3 shows state 2;
	/// other values, or a missing second group, do nothing.
	/// </summary>
	private void ChangeComposeButton(int paramters)
	{

		if(paramters == 0 && BSC2!=null) BSC2.ChangeItemButton(0);
		if(paramters == 1 && BSC2!=null) BSC2.ChangeItemButton(0);
		if(paramters == 2 && BSC2!=null) BSC2.ChangeItemButton(1);
		if(paramters == 3 && BSC2!=null) BSC2.ChangeItemButton(2);
		if(paramters == 4 && BSC2!=null) BSC2.ChangeItemButton(0);



	}

	// Update is called once per frame
	void Update () {
	}


}
