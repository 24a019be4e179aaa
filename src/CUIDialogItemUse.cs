using UnityEngine;

public class CUIDialogItemUse : MonoBehaviour
{
}
