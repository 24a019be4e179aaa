/*
 * Tags a tab button with the TopBar it selects; UIStrengthBack.showUIPanel reads it to highlight
 * the button.
 */
using UnityEngine;

namespace Assets.Script.Controls.NewUICode.Strength
{
    class UIStrengthTop : MonoBehaviour
    {
        public UIStrengthBack.TopBar topBar = UIStrengthBack.TopBar.TopBar_Strength;
        public UIStrengthBack.TopBar TopBar
        {
            get { return topBar; }
        }
    }
}
