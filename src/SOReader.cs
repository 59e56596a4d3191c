/// <summary>
/// Reads a field of a server reply, with a default when the reply or the field is missing.
/// </summary>
public static class SOReader
{
    public static int ReadInt(SpObject o, string key, int def = 0)
    {
        return o == null || o[key] == null ? def : o[key].AsInt();
    }

    public static string ReadString(this SpObject o, string key, string def = "")
    {
        return o == null || o[key] == null ? def : o[key].AsString();
    }

    public static bool ReadBool(SpObject o, string key, bool def = false)
    {
        return o == null || o[key] == null ? def : o[key].AsBoolean();
    }
}
