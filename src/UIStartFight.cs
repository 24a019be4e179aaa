using UnityEngine;

public class UIStartFight : MonoBehaviour
{
}
