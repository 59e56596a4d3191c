/// <summary>
/// Play stages numbered 0 to 4; None is the default.
/// </summary>
public enum PlayState
{
    None,
    Connect,
    SelectValue,
    VS,
    Jiesuan,
}
