/// <summary>
/// Alignments numbered 0 to 2: Left, center and right.
/// </summary>
public enum MultiAlignment
{
    Left,
    center,
    right,
}
