/// <summary>
/// Window kinds: Normal for UIShop, PopUp for the settings and share popups.
/// </summary>
public enum UIWindowType
{
    Normal,
    PopUp,
}
