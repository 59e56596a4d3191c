/// <summary>
/// Account kinds of a chat partner; 3 is the system account.
/// </summary>
public enum AccType
{
    PLAYER = 1,
    COACH = 2,
    REDACK_PLAYER = 3,
}
