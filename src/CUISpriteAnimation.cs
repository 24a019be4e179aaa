using UnityEngine;

public class CUISpriteAnimation : MonoBehaviour
{
}
