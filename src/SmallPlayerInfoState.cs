/// <summary>
/// The small-match lobby passes these as literals, so the values stay as they are.
/// </summary>
public enum SmallPlayerInfoState
{
    Connecting = 0,
    Unconnected = 1,
    HaveInfo = 2,
}
