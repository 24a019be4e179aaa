using UnityEngine;

public class CUIHeroHead : MonoBehaviour
{
}
