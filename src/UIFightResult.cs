using UnityEngine;

public class UIFightResult : MonoBehaviour
{
}
