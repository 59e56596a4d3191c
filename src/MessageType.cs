/// <summary>
/// Two message kinds; unknown is zero, the default value.
/// </summary>
public enum MessageType
{
    unknown,
    invalidHeartbeat,
}
