using UnityEngine;

public class UIButtonInfo : MonoBehaviour
{
}
