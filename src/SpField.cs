/*
 * Describes one field of an Sp type by name, tag and type name, and resolves the actual SpType
 * from the type manager on demand.
 */
using System.Xml.Serialization;

public class SpField
{
    public string Name;
    public SpType Type;
    public string TypeName;
    public short Tag;

    public bool IsTable;
    public string KeyName;

    SpTypeManager mTypeManager;
    public SpField(string name, short tag, string type, bool table, string key, SpTypeManager m)
    {
        Name = name;
        Tag = tag;
        TypeName = type;
        IsTable = table;
        KeyName = key;
        mTypeManager = m;
    }

    /// <summary>
    /// Resolves the type lazily and caches it once found; a false return leaves Type null, so a
    /// later call can retry the lookup.
    /// </summary>
    public bool CheckAndUpdate()
    {
        if (Type != null)
        {
            return true;
        }

        Type = mTypeManager.GetTypeNoCheck(TypeName);

        return (Type != null);
    }

}
