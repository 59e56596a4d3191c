/*
 * Keeps one shared table from message name to the windows that listen for it. Windows add or drop
 * themselves with a list of names. A send wraps the name and body in a Notification and calls
 * OnMessage on each listed window, one after another, before returning.
 */
using System.Collections.Generic;

/// <summary>
/// The message bus between windows: SendMessageCommand delivers at once to every window
/// registered for the name.
/// </summary>
public class Facade
{
    public static readonly Facade Instance = new Facade();

    private Dictionary<string, List<UIBaseWindow>> views = new Dictionary<string, List<UIBaseWindow>>();

    public void RegisterMessage(UIBaseWindow view, List<string> names)
    {
        foreach (string name in names)
        {
            if (!views.ContainsKey(name))
                views[name] = new List<UIBaseWindow>();
            // A window listed twice for a name would get each message twice, so duplicates are
            // skipped.
            if (!views[name].Contains(view))
                views[name].Add(view);
        }
    }

    public void RemoveMessage(UIBaseWindow view, List<string> names)
    {
        foreach (string name in names)
        {
            // A name that was never registered is ignored, and emptied lists stay in the table.
            if (views.ContainsKey(name))
                views[name].Remove(view);
        }
    }

    public void SendMessageCommand(string name, object body = null)
    {
        // A name with no table entry is dropped without error.
        if (!views.ContainsKey(name))
            return;
        IMessage message = new Notification(name, body);
        // The list is copied first, so a handler can register or remove windows while delivery is
        // in progress.
        foreach (UIBaseWindow view in views[name].ToArray())
        {
            if (view != null)
                view.OnMessage(message);
        }
    }
}
