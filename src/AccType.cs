/// <summary>
/// Account kinds of a chat partner, as the chat sends them: 1 a coach, 2 a player, 3 the system
/// account.
/// </summary>
public enum AccType
{
    COACH = 1,
    PLAYER = 2,
    REDACK_PLAYER = 3,
}
