/*
 * Empty MonoBehaviour; its Start and Update hooks do nothing.
 */
using UnityEngine;

namespace Assets.Script.Controls.Controls
{
    class OFightSpeed : MonoBehaviour
    {
        public void Start()
        {
        }

        public void Update()
        {
        }
    }
}
