using UnityEngine;

public class UIZhuanSheng : MonoBehaviour
{
}
