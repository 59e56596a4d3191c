/// <summary>
/// Command whose Execute ignores the message unless a subclass overrides it.
/// </summary>
public class ControllerCommand : ICommand
{
    public virtual void Execute(IMessage message)
    {
    }
}
