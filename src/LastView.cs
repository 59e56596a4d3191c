/// <summary>
/// The window a friend profile returns to.
/// </summary>
public enum LastView
{
    None,
    Friend,
    Rank,
}
