using UnityEngine;

public class UIPopupRoleCardPreviewForm : MonoBehaviour
{
}
