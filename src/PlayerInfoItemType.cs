/// <summary>
/// Two item kinds: VS_2v2 is 0 and VS_3v3 is 1.
/// </summary>
public enum PlayerInfoItemType
{
    VS_2v2,
    VS_3v3,
}
