public enum UIWindowColliderMode
{
    None,
    Normal,
    WithBg,
}
