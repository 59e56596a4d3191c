/// <summary>
/// The IMessage that Facade hands to the windows.
/// </summary>
public class Notification : IMessage
{
    public string Name { get; private set; }
    public object Body { get; private set; }

    public Notification(string name, object body)
    {
        Name = name;
        Body = body;
    }
}
