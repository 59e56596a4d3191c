// Stand-in for SimpleJSON: JSONNode.Parse and the reads the game makes. A missing key gives a
// node that compares equal to null and reads as "" and 0, as SimpleJSON's lazy node does.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JsonElement element;
        readonly bool missing;

        JSONNode(JsonElement e, bool missing) { element = e; this.missing = missing; }
        static readonly JSONNode Missing = new JSONNode(default(JsonElement), true);

        public static JSONNode Parse(string json) { return new JSONNode(JsonDocument.Parse(json).RootElement.Clone(), false); }

        public JSONNode this[string key]
        {
            get
            {
                JsonElement v;
                return !missing && element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out v) ? new JSONNode(v, false) : Missing;
            }
        }

        public JSONNode this[int index]
        {
            get { return !missing && element.ValueKind == JsonValueKind.Array && index < element.GetArrayLength() ? new JSONNode(element[index], false) : Missing; }
        }

        public int Count
        {
            get
            {
                if (missing) return 0;
                if (element.ValueKind == JsonValueKind.Array) return element.GetArrayLength();
                if (element.ValueKind == JsonValueKind.Object) return element.EnumerateObject().Count();
                return 0;
            }
        }

        public string Value
        {
            get
            {
                if (missing) return "";
                if (element.ValueKind == JsonValueKind.String) return element.GetString();
                if (element.ValueKind == JsonValueKind.Null) return "";
                return element.GetRawText();
            }
        }

        public int AsInt { get { int i; return int.TryParse(Value, out i) ? i : 0; } }

        public static bool operator ==(JSONNode a, object b)
        {
            // A JSON null value compares unequal to null here, unlike SimpleJSON's JSONNull, which
            // equals null; only a missing key counts as null.
            bool aNull = ReferenceEquals(a, null) || a.missing;
            if (b == null) return aNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(JSONNode a, object b) { return !(a == b); }
    }
}
