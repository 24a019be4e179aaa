using UnityEngine;

public class UIPopupMiniCardPreviewForm : MonoBehaviour
{
}
