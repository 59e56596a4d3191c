/// <summary>
/// Window show modes: the popups here use NeedBack and UIShop uses HideOther.
/// </summary>
public enum UIWindowShowMode
{
    DoNothing,
    HideOther,
    NeedBack,
}
