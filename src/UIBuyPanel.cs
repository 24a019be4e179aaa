using UnityEngine;

public class UIBuyPanel : MonoBehaviour
{
}
