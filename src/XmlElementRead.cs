using System.Xml;
using UnityEngine;

/// <summary>
/// The one shared reader ConfigData fills every table through. LoadXML reads
/// Resources/Config/&lt;file&gt;; ReadConfig selects a section (a child of the root element) whose
/// child elements are the rows; ReadElementByIndex selects a row, and ReadInt/ReadString read
/// that row's attributes. A missing file, section, row or attribute reads as empty, 0 or "".
/// </summary>
public static class XmlElementRead {
    static XmlDocument doc;
    static XmlNodeList rows;
    static XmlElement row;

    public static void LoadXML(string file) {
        UnLoadXML();
        TextAsset asset = Resources.Load("Config/" + file) as TextAsset;
        if (asset == null) {
            Debug.LogError("XmlElementRead: no config file Config/" + file);
            return;
        }
        doc = new XmlDocument();
        doc.LoadXml(asset.text);
    }

    /// <summary>
    /// Moves to another section of the loaded file; the row selection is cleared.
    /// </summary>
    public static void ReadConfig(string section) {
        rows = null;
        row = null;
        if (doc == null || doc.DocumentElement == null)
            return;
        foreach (XmlNode node in doc.DocumentElement.ChildNodes) {
            if (node is XmlElement && node.Name == section) {
                rows = node.SelectNodes("*");
                return;
            }
        }
    }

    public static int GetElementCount() {
        return rows == null ? 0 : rows.Count;
    }

    public static void ReadElementByIndex(int i) {
        row = (rows != null && i >= 0 && i < rows.Count) ? rows[i] as XmlElement : null;
    }

    public static int ReadInt(string attr) {
        int value;
        return int.TryParse(ReadString(attr).Trim(), out value) ? value : 0;
    }

    public static string ReadString(string attr) {
        // GetAttribute gives "" for an attribute the row does not have.
        return row == null ? string.Empty : row.GetAttribute(attr);
    }

    public static void UnLoadXML() {
        doc = null;
        rows = null;
        row = null;
    }
}
