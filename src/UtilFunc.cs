using UnityEngine;

public static class UtilFunc
{
    // from lies inside the rect; returns the edge the segment from -> to leaves by and where.
    public static IntersectDir IntersectRect(Vector2 from, Vector2 to, float xMin, float yMin, float xMax, float yMax, out Vector2 intersection)
    {
        IntersectDir dir = IntersectDir.None;
        Vector2 d = to - from;
        float t = 1f;
        if (to.x > xMax)
        {
            t = (xMax - from.x) / d.x;
            dir = IntersectDir.Right;
        }
        else if (to.x < xMin)
        {
            t = (xMin - from.x) / d.x;
            dir = IntersectDir.Left;
        }
        // The edge met first (smaller t) wins.
        if (to.y > yMax && (yMax - from.y) / d.y < t)
        {
            t = (yMax - from.y) / d.y;
            dir = IntersectDir.Top;
        }
        else if (to.y < yMin && (yMin - from.y) / d.y < t)
        {
            t = (yMin - from.y) / d.y;
            dir = IntersectDir.Bottom;
        }
        intersection = from + d * t;
        return dir;
    }
}
