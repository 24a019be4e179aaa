/*
 * Component whose setContent takes a card definition and does no work.
 */
using UnityEngine;

namespace Assets.Script.Controls.NewUICode.TeamContent
{
    public class UICounty : MonoBehaviour
    {
        public void setContent(NewCardInfo cardInfo)
        {
        }
     }
}
