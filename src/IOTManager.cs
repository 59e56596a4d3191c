/// <summary>
/// Looks up a text by key; OTManager implements it.
/// </summary>
public interface IOTManager
{
    string GetOT(string key);
}
