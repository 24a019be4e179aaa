using UnityEngine;

public class UIManager : MonoBehaviour
{
}
