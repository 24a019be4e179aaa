using UnityEngine;

public class MainUIButtonDrag : MonoBehaviour
{
}
