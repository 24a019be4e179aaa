using UnityEngine;

namespace Assets.Script.Controls.NewUICode.Bag
{
    public class UIBagSort : MonoBehaviour
    {
    }
}
