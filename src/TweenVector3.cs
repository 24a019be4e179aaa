using UnityEngine;

public class TweenVector3 : MonoBehaviour
{
}
