/// <summary>
/// A message sent through Facade: its name and an optional body.
/// </summary>
public interface IMessage
{
    string Name { get; }
    object Body { get; }
}
