/*
 * Scales from "from" to "to" over the first half of the tween and back to "from" over the second
 * half, so factor 0.5 gives exactly "to".
 */
using UnityEngine;
 
/// <summary>
/// Tween the object's local scale.
/// </summary>

public class TweenScaleFade : TweenScale
{
	protected override void OnUpdate (float factor)
	{
        if (factor < 0.5f)
        {
            scale = from * (1 - factor * 2) + to * factor * 2;
        }
        else
        {
            scale = from * (factor * 2 - 1) + (2 - factor * 2) * to;
        }
	}
}
