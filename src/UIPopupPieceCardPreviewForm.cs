using UnityEngine;

public class UIPopupPieceCardPreviewForm : MonoBehaviour
{
}
