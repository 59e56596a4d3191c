public enum UIWindowType
{
    Normal,
    Fixed,
    PopUp,
}
