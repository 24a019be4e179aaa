using UnityEngine;

namespace Assets.Script.Controls.NewUICode.UICoumon
{
    /// <summary>
    /// Tween the object's color, fading out and back.
    /// </summary>
    internal class TweenColorFade : TweenColor
    {
        protected override void OnUpdate(float factor)
        {
            // In the first half, colour goes from "from" at factor 0 to "to" at factor 0.5. For
            // example, alpha 1 to 0 reaches 0 by mid-cycle.
            if (factor < 0.5f)
            {
                color = from * (1 - factor * 2) + to * factor * 2;
            }
            else
            {
                color = from * (factor * 2 - 1) + (2 - factor * 2) * to;
            }
        }
    }
}
