/*
 * Holds which equipment UI type, currUI, its GameObject belongs to.
 */
using UnityEngine;

public class UISonType : MonoBehaviour
{
    public EquipUIType currUI;
}
