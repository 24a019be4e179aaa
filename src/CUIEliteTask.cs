using UnityEngine;

public class CUIEliteTask : MonoBehaviour
{
}
