/// <summary>
/// Five side values: none, top, bottom, left and right.
/// </summary>
public enum IntersectDir
{
    None,
    Top,
    Bottom,
    Left,
    Right
}
