/*
 * Forwards a button release to ancestor objects as a ChildButtonClicked message carrying
 * buttonIndex. It does this at once, or, when type is set, only after the active AnimPanel raises
 * EvnShowGameSceneDone with that same type.
 */
using UnityEngine;
using SanGuo.Common;

public class SendCommandUpward : MonoBehaviour
{
    public GameUIType type;
    public int buttonIndex = -1;

	public static string func_name = "ChildButtonClicked";

    void OnPress(bool bPressed)
    {
        if (!bPressed)
        {
            if (type != GameUIType.Unknow)
            {
                AnimPanel an = AnimPanel.GetActiveAnimPanel();
                if (an != null)
                {
                    an.ChangGroup(type);
                    an.EvnShowGameSceneDone += OnReciveShowGameSceneDone;
                }
            }
            else
            {
                SendMessageUpwards(func_name, buttonIndex);
            }
        }
    }

    private void OnReciveShowGameSceneDone( GameUIType gameSceneType )
    {
        // Events for other types are ignored, and the handler stays subscribed until its own type
        // arrives.
        if ( type == gameSceneType)
        {
            SendMessageUpwards(func_name, buttonIndex);
            AnimPanel an = AnimPanel.GetActiveAnimPanel();
            if ( an != null)
                an.EvnShowGameSceneDone -= OnReciveShowGameSceneDone;
        }
    }
}
