using UnityEngine;

/// <summary>
/// Main player detail panel: the countdowns to the next stamina (force) and energy (power) point,
/// ticked by GlobalUI.
/// </summary>
public class MainPlayerInfoDetail : MonoBehaviour
{
    public UILabel forceNext;
    public UILabel powerNext;
}
