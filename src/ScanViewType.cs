/// <summary>
/// What the scan window does with the tag it reads.
/// </summary>
public enum ScanViewType
{
    ShowTopData,
    Login,
    Activate,
}
