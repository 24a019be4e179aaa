using UnityEngine;

public class CharpterItem : MonoBehaviour
{
}
