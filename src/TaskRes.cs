using UnityEngine;

public class TaskRes : MonoBehaviour
{
}
