using UnityEngine;

public class VipGiftItem : MonoBehaviour
{
}
