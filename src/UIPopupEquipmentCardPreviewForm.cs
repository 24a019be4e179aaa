using UnityEngine;

public class UIPopupEquipmentCardPreviewForm : MonoBehaviour
{
}
