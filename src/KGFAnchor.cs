/*
 * Declares alignment choices and an interface for objects that report string tags.
 */
using UnityEngine;

public enum KGFAlignmentHorizontal
{
    Left,
    Middle,
    Right,
}

public enum KGFAlignmentVertical
{
    Top,
    Middle,
    Bottom,
}

public interface KGFITaggable
{
    string[] GetTags();
}
