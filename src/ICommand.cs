/// <summary>
/// Something that acts on an IMessage when it is run.
/// </summary>
public interface ICommand
{
    void Execute(IMessage message);
}
