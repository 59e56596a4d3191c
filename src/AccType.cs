/// <summary>
/// Account kinds of a chat partner, as the chat sends them: 3 the system account.
/// </summary>
public enum AccType
{
    REDACK_PLAYER = 3,
}
