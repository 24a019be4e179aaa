using UnityEngine;

public class UIPopupCommonBagListForm : MonoBehaviour
{
}
