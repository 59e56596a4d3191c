using System.Collections.Generic;

/// <summary>
/// The game's texts by key, filled from OTConfig in the current language.
/// </summary>
public class OTManager : IOTManager
{
    public static OTManager instance = new OTManager();

    private Dictionary<string, string> texts = new Dictionary<string, string>();

    /// <summary>
    /// The text for key, formatted with args. An unknown key gives the key itself.
    /// </summary>
    public static string Get(string key, params string[] args)
    {
        string text = instance.GetOT(key);
        return args.Length > 0 ? string.Format(text, args) : text;
    }

    public string GetOT(string key)
    {
        string text;
        return texts.TryGetValue(key, out text) ? text : key;
    }

    public void AddOT(string key, string text)
    {
        texts[key] = text;
    }

    public void ClearOT()
    {
        texts.Clear();
    }
}
