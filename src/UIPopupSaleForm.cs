using UnityEngine;

public class UIPopupSaleForm : MonoBehaviour
{
}
