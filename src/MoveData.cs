/// <summary>
/// A user's move: their id, a position on the ground plane and a heading.
/// </summary>
public class MoveData
{
    public int UserId;
    public float X;
    // Carries z.
    public float Y;
    public float Dir;
}
