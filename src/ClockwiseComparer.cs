/*
 * Orders 2D points by their direction from a settable origin, sweeping clockwise, with nearer
 * points first on equal direction, for any sort that takes an IComparer<Vector2>.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClockwiseComparer : IComparer<Vector2>
{
    Vector2 m_Origin;
    public ClockwiseComparer(Vector2 origin) {
        m_Origin = origin;
    }

    public Vector2 origin {
        get {return m_Origin;} set{m_Origin = value;}
    }

    public int Compare(Vector2 first, Vector2 second) {
        return IsClockwise(first, second, m_Origin);
    }

    public static int IsClockwise(Vector2 first, Vector2 second, Vector2 origin) {
        if(first == second) return 0;

        var firstOffset = first - origin;
        var secondOffset = second - origin;

        // Atan2(x, y) measures from straight up toward +x: offset (0,1) gives 0 and (1,0) gives
        // π/2, so up sorts before right.
        float angle1 = Mathf.Atan2(firstOffset.x, firstOffset.y);
        float angle2 = Mathf.Atan2(secondOffset.x, secondOffset.y);
        if (angle1 < angle2) //Clock wise
            return -1;
        if (angle1 > angle2) //Counter clockwise
            return 1;

        // Same angle, check distance
        return firstOffset.sqrMagnitude < secondOffset.sqrMagnitude ? -1 : 1;
    }
}
