/*
 * Hides G1 while AnimPanel reports the home page UI as open, and shows G1 again once the home page
 * closes. Start subscribes to AnimPanel's two events and OnDestroy unsubscribes from them. The
 * handlers change UISpriteAnimationSwitch only for GameUIType.HomePage, and Update applies that
 * flag to G1 every frame.
 */
using UnityEngine;


using SanGuo.Common;

public class UIEffectControl : MonoBehaviour
{
    public bool UISpriteAnimationSwitch;

    public GameObject G1;
    public GameObject G2;
    public GameObject G3;
    public GameObject G4;


    // Use this for initialization
	void Start () {

        // Static events; the handlers are removed again in OnDestroy.
        AnimPanel.EvnUISpriteSwitch += ChangeUISpriteAnimationSwitch;
        AnimPanel.EvnUISpriteSwitchClose += ChangeUISpriteAnimationSwitchClose;

    }

    void OnDestroy()
    {
        AnimPanel.EvnUISpriteSwitch -= ChangeUISpriteAnimationSwitch;
        AnimPanel.EvnUISpriteSwitchClose -= ChangeUISpriteAnimationSwitchClose;
    }

    void ChangeUISpriteAnimationSwitch(GameUIType type)
    {
        // Events for any other UI type leave the flag as it is.
        if (type == GameUIType.HomePage)
        {
            UISpriteAnimationSwitch = true;
        }
       
    }

    void ChangeUISpriteAnimationSwitchClose(GameUIType type)
    {
        if (type == GameUIType.HomePage)
        {
            UISpriteAnimationSwitch = false;
        }
      
        
    }

	
	// Update is called once per frame
    void Update()
    {
       // Because the flag is applied on every frame, it overrides any change to G1's active state
       // made elsewhere.
       if(UISpriteAnimationSwitch == true)
        {
          
          G1.SetActive(false);
        }

       if(UISpriteAnimationSwitch == false)
        {
            
          G1.SetActive(true);
        }
	}
}
