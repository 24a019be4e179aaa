using UnityEngine;

namespace Assets.Script.Controls.NewUICode.Head
{
    public class UIHead : MonoBehaviour
    {
    }
}
