using UnityEngine;

public class AlphaEffect : MonoBehaviour
{
}
