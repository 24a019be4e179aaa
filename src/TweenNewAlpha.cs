/*
 * Sets the alpha of the object's own UIWidget by linear interpolation; for example, from 1 to 0
 * gives 0.5 at factor 0.5.
 */
using UnityEngine;
 
/// <summary>
/// Tween the object's alpha.
/// </summary>

public class TweenNewAlpha : UITweener
{
	public float from;
	public float to;

	protected override void OnUpdate (float factor)
	{
        UIWidget widget = gameObject.GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.UpdateAlpha(from * (1-factor) + to * factor);
        }
	}
}
