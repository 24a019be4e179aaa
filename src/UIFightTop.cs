using UnityEngine;

public class UIFightTop : MonoBehaviour
{
}
