/*
 * Exposes public UIPanel and Transform arrays on a school item component.
 */
using UnityEngine;

public class SchoolItemData : MonoBehaviour
{
    public UIPanel[] panelObjs;
    public Transform[] itemTrans;
}
