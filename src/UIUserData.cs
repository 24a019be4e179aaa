/*
 * Plain holder for a bool, int, long, float, object and index that a UI object can carry.
 */
using System;
using UnityEngine;

public class UIUserData : MonoBehaviour
{
    public bool bData;
    public int nData;
    public long lData;
    public float fData;

    public object objData;

    public int Index;
}
