using UnityEngine;

public class CUIButtonMessage : MonoBehaviour
{
}
