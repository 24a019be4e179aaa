using UnityEngine;


/// <summary>
/// Launch does nothing here, so a subclass that does not override it shows no animation.
/// </summary>
public class AnimPanelItemBase : IgnoreTimeScale
{
    /// <summary>
    /// 打开或关闭动画， 由派生类实现
    /// </summary>
    /// <param name="turnOn"></param>
    public virtual void Launch(bool turnOn)
    { 
    }
}
