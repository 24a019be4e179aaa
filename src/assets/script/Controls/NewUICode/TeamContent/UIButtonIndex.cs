/*
 * Holds an index set per instance, read through the Index property.
 */
using UnityEngine;
namespace Assets.Script.Controls.NewUICode.TeamContent
{
    class UIButtonIndex:MonoBehaviour
    {
        public int mIndex =0;
        public int Index { get { return mIndex; } }
    }
}
