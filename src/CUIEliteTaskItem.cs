using UnityEngine;

public class CUIEliteTaskItem : MonoBehaviour
{
    public class CEliteTaskBaseInfo { }
}
