/*
 * On click, switches the active AnimPanel to the group chosen in the editor, then announces that
 * choice through a static event.
 */
using UnityEngine;
using SanGuo.Common;

public class ChangeScene : MonoBehaviour {

	public delegate	void			Delegate_ChangeScene(GameUIType SceneType);
	public	static	event			Delegate_ChangeScene EvnChangeScene;

	
	//获取自己的AnimPanel
	private	AnimPanel				mAnimPanel;
	//切换到所对应的页面 在Editor下选取
	public	GameUIType				SceneType;

	void OnClick()
	{
		//每次都获取当前激活的AnimPanel
		mAnimPanel = AnimPanel.GetActiveAnimPanel();
		
		// With no active panel, the event is not raised.
		if (mAnimPanel!=null) {
			
			//切换动画面板
			mAnimPanel.ChangGroup(SceneType);
			if(EvnChangeScene != null)
			{
				EvnChangeScene(SceneType);
			}
			
			
		}

		
	}
}
