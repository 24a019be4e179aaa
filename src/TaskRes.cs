using UnityEngine;

/// <summary> Scene art prefabs a task map cell picks from at random. </summary>
public class TaskRes : MonoBehaviour
{
    public GameObject[] Ani;
}
