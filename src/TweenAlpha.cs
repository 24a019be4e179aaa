/*
 * Alpha tween that either broadcasts its value to the object and its children, or, with MIsMessage
 * off, sets only the object's own UIWidget.
 */
using UnityEngine;
 
/// <summary>
/// Tween the object's alpha.
/// </summary>

public class TweenAlpha : UITweener
{
	public float from;
	public float to;

    public bool MIsMessage = true;

	protected override void OnUpdate (float factor)
	{
        if (MIsMessage)
        {
            // DontRequireReceiver stops objects that have no UpdateAlpha method from raising an
            // error.
            gameObject.BroadcastMessage("UpdateAlpha", from - to * factor, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            UIWidget widget = gameObject.GetComponent<UIWidget>();
            if (widget != null)
            {
                widget.UpdateAlpha(from - to * factor);
            }
        }
	}
}
