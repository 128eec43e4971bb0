/// <summary>
/// Carries a single rank number as an integer field.
/// </summary>
public class UserRankEvent
{
    public int Rank;
}
