using UnityEngine;

public class UITipPanel : MonoBehaviour
{
}
