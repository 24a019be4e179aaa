using UnityEngine;

public class UIFightBack : MonoBehaviour
{
}
