/*
 * Declares layout orientations and a validator contract returning a KGFMessageList.
 */
using UnityEngine;

public enum KGFOrientation
{
    Horizontal, 
    Vertical, 
}


public interface KGFIValidator
{
    KGFMessageList Validate();
}
