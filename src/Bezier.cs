using UnityEngine;

/// <summary>
/// Cubic Bezier curve through a start point, two control points and an end point.
/// </summary>
public class Bezier
{
    private Vector3 mP0;
    private Vector3 mP1;
    private Vector3 mP2;
    private Vector3 mP3;

    public Bezier(Vector3 v0, Vector3 v1, Vector3 v2, Vector3 v3)
    {
        mP0 = v0;
        mP1 = v1;
        mP2 = v2;
        mP3 = v3;
    }

    /// <summary>
    /// Point at t, where 0 is the start and 1 the end.
    /// </summary>
    public Vector3 GetBezierPos(float t)
    {
        float u = 1f - t;
        return mP0 * (u * u * u) + mP1 * (3f * u * u * t) + mP2 * (3f * u * t * t) + mP3 * (t * t * t);
    }
}
