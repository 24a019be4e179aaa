/*
 * Base for activity panels: the first InitControls call only clears the first-init flag, later
 * calls also show the object, and Dps hides it.
 */
using UnityEngine;

/// <summary>
/// 活动排版基类 
/// </summary>
public class UIActivitiesRenderBase : UIChildPopup
{
    private bool isFirstInit = true;

    public bool IsFirstInit
    {
        get
        {
            return isFirstInit;
        }
    }

    public virtual void InitControls()
    {
        if (!IsFirstInit)
        {
            this.gameObject.SetActive(true);
        }
        isFirstInit = false;
    }

    public virtual void Dps()
    {
        this.gameObject.SetActive(false);
    }
}
