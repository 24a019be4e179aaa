using UnityEngine;

public class UIPopupQueue : MonoBehaviour
{
}
