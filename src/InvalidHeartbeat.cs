/// <summary>
/// Message whose only state is its type, set to invalidHeartbeat on construction.
/// </summary>
public class InvalidHeartbeat : Message
{
    public InvalidHeartbeat()
    {
        this._type = MessageType.invalidHeartbeat;
    }
}
