using UnityEngine;
using assets.script.bag;

namespace Assets.Script.Controls.NewUICode.Bag
{
    /// <summary>
    /// One sort button of a bag: the order it applies when clicked.
    /// </summary>
    public class UIBagSort : MonoBehaviour
    {
        public SortType mSortType = SortType.SortType_Nono;

        public SortType GetSortType
        {
            get { return mSortType; }
        }
    }
}
