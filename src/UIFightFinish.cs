using UnityEngine;

public class UIFightFinish : MonoBehaviour
{
}
