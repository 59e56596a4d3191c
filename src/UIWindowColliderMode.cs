/// <summary>
/// Declares no members, so only its unnamed default value, 0, exists.
/// </summary>
public enum UIWindowColliderMode
{
}
