/// <summary>
/// The small-match lobby passes 1 as a literal.
/// </summary>
public enum SmallPlayerInfoType
{
    SmallConnect = 1,
    MatchConnect = 2,
}
