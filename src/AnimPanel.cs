/*
 * Drives scene transitions for a set of sliding panel items. Items register into a shared list,
 * and each frame Update launches the items that match the active scene type. ChangGroup requests a
 * new scene by switching to turn-off mode, and Update then waits until IsAnimStop reports that the
 * current scene's items are done. It then raises the hide events, swaps in the next scene and
 * relaunches its items forward. The static instance and static events are shared across the
 * program, and fight log text is forwarded to a UITextList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SanGuo.Common;

public class AnimPanel : MonoBehaviour 
{
    /// <summary>
    /// The constructor sets this, so GetActiveAnimPanel returns the last AnimPanel constructed.
    /// </summary>
    static AnimPanel mActiveAnimPanel = null;
    public bool Active = false;
    /// <summary>
    /// Direction passed to each item's Launch: true plays from start to end, and false plays from
    /// end to start to hide the current scene.
    /// </summary>
    private bool mTurnOn = true;
    private GameUIType ActiveNextType;

    private GameUIType mOldSceneType;

    public bool AnimStop = false;
    public GameUIType ActiveSceneType;
    
    private List<AnimPanelItem> mArrayPanel = new List<AnimPanelItem>();

    public GameObject log;

    public AnimPanel()
    {
        mActiveAnimPanel = this;
    }


    public delegate void Delegate_UISpriteSwitch( GameUIType type );
    public static event Delegate_UISpriteSwitch EvnUISpriteSwitch;

    public delegate void Delegate_UISpriteSwitchClose( GameUIType type );
    public static event Delegate_UISpriteSwitchClose EvnUISpriteSwitchClose;

    public delegate void Delegate_HideGameScene_Before( GameUIType type );
    public static event Delegate_HideGameScene_Before EvnBeforeHideGameScene;

    public delegate void Delegate_ShowGameScene_Done( GameUIType type );
    public event Delegate_ShowGameScene_Done EvnShowGameSceneDone;

    public static AnimPanel GetActiveAnimPanel()
    {
        return mActiveAnimPanel;
    }

    /// <summary>
    /// Null items are still added, which is why every loop skips nulls, and duplicates are kept.
    /// The return value only reports whether the item was non-null.
    /// </summary>
    public bool RegisterItem( AnimPanelItem item )
    {
        mArrayPanel.Add(item);

        return item != null;
    }

    public void UnregisterItem(AnimPanelItem item )
    {

        if ( mArrayPanel.Contains(item) )
        {
            mArrayPanel.Remove(item);
        }
    }

   

    public void AnimStart()
    {

        foreach (var item in mArrayPanel)
        {
            // This is a bitwise containment test: an item matches when its SceneType holds every
            // bit of ActiveSceneType, so an item tagged with several scene bits plays in each of
            // those scenes.
            if ( item != null &&
                (item.SceneType & ActiveSceneType) == ActiveSceneType  )
            {
                item.Launch(mTurnOn);

            }
        }

        // Cleared so that items launch once per request rather than on every frame.
        Active = false;
    }

    public bool IsAnimStop( GameUIType type )
    {
        foreach (var item in mArrayPanel)
        {
            if (item != null &&
                (item.SceneType & type) == type && 
                item.GetComplate() == false)
            {

				// A single matching item still moving means the whole scene is not stopped. An
				// empty list, or one with no matching items, yields true.
				return false;
            } 
		}

        return true;
    }

    public void SetFollowObject(GameUIType type, Transform obj)
    {
        foreach(var item in mArrayPanel)
        {
            // This uses exact equality, unlike the bit test in AnimStart, and only the first
            // matching item gets the followed transform.
            if( item != null && item.SceneType == type)
            {
                item.SetFollowedObject(obj);
                break;
            }
        }
    }

    public void Start()
    {
        Active = true;
    }

    void SetTypeVisible( GameUIType type , bool bVisible )
    {
        foreach (var item in mArrayPanel)
        {
            if (item != null && item.GetSceneType() == type)
            {
            }
        }
    }

    public void ChangGroup( GameUIType type)
    {
        SetTypeVisible(type, true);
        if(EvnShowGameSceneDone != null)
        {
            EvnShowGameSceneDone(type);
        }
        
        // Requesting the scene that is already active only raises the done event, and no
        // transition starts.
        if (ActiveSceneType == type)
        {

            return;
        }

        // Remembers the previously requested scene so that Return can go back to it.
        mOldSceneType = ActiveNextType;
        ActiveNextType = type;
        mTurnOn = false;
		Active = true;
    }

    public void Return()
    {
        // Zero is the enum's default value and is treated as meaning no earlier scene was
        // recorded.
        if (mOldSceneType != 0)
        {
            ChangGroup(mOldSceneType);
        }
        
    }


    // Update is called once per frame
    public void Update()
    {
        if (Active)
        {
            AnimStart();
        }

        if( !mTurnOn)
        {
            // Once the outgoing items are done or within the item tolerance, the hide events fire
            // for the old scene and the next scene becomes active. Setting Active relaunches items
            // forward on the following frame, because AnimStart has already run this frame.
            if ( IsAnimStop(ActiveSceneType ) == true )
            {
                mTurnOn = true;

                AnimStopPanelStop_(ActiveSceneType);
                AnimStopPanelStop(ActiveNextType);
                
                ActiveSceneType = ActiveNextType;

                Active = true;
            }
        }

        AnimStop = IsAnimStop(ActiveSceneType);

    }
    
	public void AnimStopPanelStop_(GameUIType type)
	{
        if( EvnBeforeHideGameScene != null)
        {
            EvnBeforeHideGameScene(type);
        }

		SetTypeVisible(type, false);

        switch (type)
        {
            // Only HomePage also raises EvnUISpriteSwitch after the hide event.
            case GameUIType.HomePage:
            {
                if (EvnUISpriteSwitch != null)
                {
                    EvnUISpriteSwitch(type);
                }
                break;
            }
            default:
                break;
        }
	}

    public void AnimStopPanelStop(GameUIType type)
	{
		

	}


    public void AddFightLog( string sz )
    {
        // Requires log to be assigned and to carry a UITextList component.
        UITextList list = log.GetComponent<UITextList>();
        list.Add( sz );
    }

    public void ClearFightLog()
    {
        UITextList list = log.GetComponent<UITextList>();
        list.Clear();
    }
}
