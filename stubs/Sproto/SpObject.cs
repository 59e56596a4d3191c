// Stand-in for the sproto runtime (SpObject, SpType, SpTypeManager, SpRpc). A full schema codec
// would outgrow its callers, so SpCodec encodes an SpObject plainly (tagged values); the game's
// SocketManager and the game-server stand-in share it. The RPC header follows the game's
// ".package { type session ud }" schema (S2C.cs), with the protocol name carried in ud.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

public class SpObject
{
    public enum ArgType { Array, Table, Boolean, String, Int, Long, Null }

    ArgType mType;
    object mValue;
    Dictionary<object, SpObject> mTable;

    public SpObject() : this(ArgType.Table) { }

    public SpObject(ArgType type, params object[] args)
    {
        mType = type;
        if (type == ArgType.Table || type == ArgType.Array)
        {
            mTable = new Dictionary<object, SpObject>();
            if (args == null) return;
            if (type == ArgType.Array) foreach (object a in args) Append(a);
            else for (int i = 0; i + 1 < args.Length; i += 2) Insert(args[i], args[i + 1]);
        }
        else if (args != null && args.Length > 0) mValue = args[0];
    }

    static SpObject Wrap(object v)
    {
        if (v is SpObject) return (SpObject)v;
        if (v == null) return new SpObject(ArgType.Null);
        if (v is bool) return new SpObject(ArgType.Boolean, v);
        if (v is int || v is short || v is byte) return new SpObject(ArgType.Int, Convert.ToInt32(v));
        if (v is long) return new SpObject(ArgType.Long, v);
        if (v is float || v is double) return new SpObject(ArgType.Int, Convert.ToInt32(v));
        if (v is string) return new SpObject(ArgType.String, v);
        if (v is System.Collections.IEnumerable)
        {
            SpObject a = new SpObject(ArgType.Array);
            foreach (object o in (System.Collections.IEnumerable)v) a.Append(o);
            return a;
        }
        return new SpObject(ArgType.String, v.ToString());
    }

    public ArgType Type { get { return mType; } }
    public Dictionary<object, SpObject> AsTable() { return mTable; }

    public void Insert(object key, object value)
    {
        if (mTable == null) { mTable = new Dictionary<object, SpObject>(); mType = ArgType.Table; }
        mTable[key] = Wrap(value);
    }

    public void Append(object value) { Insert(mTable == null ? 0 : mTable.Count, value); }

    /// <summary>Null for a missing key, as the game tests for.</summary>
    public SpObject this[object key]
    {
        get
        {
            SpObject o;
            return mTable != null && key != null && mTable.TryGetValue(key, out o) ? o : null;
        }
        set { Insert(key, value); }
    }

    public int GetCount() { return mTable == null ? 0 : mTable.Count; }
    public int AsInt() { return mValue == null ? 0 : Convert.ToInt32(mValue); }
    public long AsLong() { return mValue == null ? 0 : Convert.ToInt64(mValue); }
    public bool AsBoolean() { return mValue is bool ? (bool)mValue : AsInt() != 0; }
    public string AsString() { return mValue == null ? null : mValue.ToString(); }

    public override string ToString()
    {
        if (mTable == null) return mType == ArgType.String ? "\"" + mValue + "\"" : mValue == null ? "nil" : mValue.ToString();
        return "{" + string.Join(", ", mTable.Select(kv => kv.Key + "=" + kv.Value)) + "}";
    }
}

/// <summary>The plain encoding shared by the client and the server stand-in.</summary>
public static class SpCodec
{
    public static byte[] Encode(SpObject o)
    {
        MemoryStream ms = new MemoryStream();
        using (BinaryWriter w = new BinaryWriter(ms, Encoding.UTF8)) Write(w, o);
        return ms.ToArray();
    }

    public static SpObject Decode(byte[] data, int offset, int length)
    {
        using (BinaryReader r = new BinaryReader(new MemoryStream(data, offset, length), Encoding.UTF8)) return Read(r);
    }

    static void Write(BinaryWriter w, SpObject o)
    {
        if (o == null) { w.Write((byte)SpObject.ArgType.Null); return; }
        w.Write((byte)o.Type);
        switch (o.Type)
        {
            case SpObject.ArgType.Boolean: w.Write(o.AsBoolean()); break;
            case SpObject.ArgType.Int: w.Write(o.AsInt()); break;
            case SpObject.ArgType.Long: w.Write(o.AsLong()); break;
            case SpObject.ArgType.String: w.Write(o.AsString() ?? ""); break;
            case SpObject.ArgType.Table:
            case SpObject.ArgType.Array:
                w.Write(o.GetCount());
                foreach (KeyValuePair<object, SpObject> kv in o.AsTable())
                {
                    if (kv.Key is int) { w.Write((byte)0); w.Write((int)kv.Key); }
                    else { w.Write((byte)1); w.Write(kv.Key.ToString()); }
                    Write(w, kv.Value);
                }
                break;
        }
    }

    static SpObject Read(BinaryReader r)
    {
        SpObject.ArgType t = (SpObject.ArgType)r.ReadByte();
        switch (t)
        {
            case SpObject.ArgType.Boolean: return new SpObject(t, r.ReadBoolean());
            case SpObject.ArgType.Int: return new SpObject(t, r.ReadInt32());
            case SpObject.ArgType.Long: return new SpObject(t, r.ReadInt64());
            case SpObject.ArgType.String: return new SpObject(t, r.ReadString());
            case SpObject.ArgType.Table:
            case SpObject.ArgType.Array:
                SpObject o = new SpObject(t);
                int n = r.ReadInt32();
                for (int i = 0; i < n; i++)
                {
                    object key = r.ReadByte() == 0 ? (object)r.ReadInt32() : r.ReadString();
                    o.Insert(key, Read(r));
                }
                return o;
            default: return null;
        }
    }
}

public class SpType
{
    public string Name;
    /// <summary>Field name to tag.</summary>
    public readonly Dictionary<string, int> Fields = new Dictionary<string, int>();
    public SpType(string name) { Name = name; }
}

public class SpTypeManager
{
    readonly Dictionary<string, SpType> types = new Dictionary<string, SpType>();

    /// <summary>Reads the ".name { field tag : type }" blocks of a schema.</summary>
    public static SpTypeManager Import(string schema)
    {
        SpTypeManager m = new SpTypeManager();
        // Only top-level ".name {" blocks are read, each up to its first "}", and of each field
        // only its name and tag. The sproto parser also reads field types, nested types and
        // protocols.
        string[] blocks = schema.Split('.');
        foreach (string block in blocks.Skip(1))
        {
            int open = block.IndexOf('{');
            if (open < 0) continue;
            SpType t = new SpType(block.Substring(0, open).Trim());
            string body = block.Substring(open + 1, block.IndexOf('}') - open - 1);
            foreach (string line in body.Split('\n'))
            {
                string[] w = line.Split(new[] { ' ', '\t', ':' }, StringSplitOptions.RemoveEmptyEntries);
                // The line "session 1 : integer" splits into session, 1 and integer, which gives
                // Fields["session"] = 1; the field's type is dropped.
                if (w.Length >= 3) t.Fields[w[0]] = int.Parse(w[1]);
            }
            m.types[t.Name] = t;
        }
        return m;
    }

    public SpType GetTypeNoCheck(string name) { SpType t; return types.TryGetValue(name, out t) ? t : null; }
    public SpType GetType(string name)
    {
        SpType t = GetTypeNoCheck(name);
        if (t == null) throw new Exception("sproto: no type " + name);
        return t;
    }
}

public enum SpRpcOp { Request, Response }

public class SpProtocol
{
    public string Name;
    public SpProtocol(string name) { Name = name; }
}

public class SpRpcResult
{
    public int Session;
    public SpProtocol Protocol;
    public SpRpcOp Op;
    public SpObject Arg;
}

public class SpStream
{
    public byte[] Buffer;
    public int Length { get { return Buffer.Length; } }
    public SpStream(byte[] buffer) { Buffer = buffer; }
}

/// <summary>Packs a header of the package type and the argument into one message, and back.</summary>
public class SpRpc
{
    readonly SpType package;

    public SpRpc(SpTypeManager types, string packageName)
    {
        package = types.GetType(packageName);
        foreach (string f in new[] { "type", "session", "ud" })
            if (!package.Fields.ContainsKey(f)) throw new Exception("sproto: package has no field " + f);
    }

    public SpStream Request(string proto, SpObject args, int session) { return Pack(SpRpcOp.Request, proto, args, session); }
    public SpStream Response(string proto, SpObject args, int session) { return Pack(SpRpcOp.Response, proto, args, session); }

    SpStream Pack(SpRpcOp op, string proto, SpObject args, int session)
    {
        // In this stub, type holds the request or response op. In sproto's RPC it is the
        // protocol's tag, and it is left out of a response, which is matched by session.
        SpObject header = new SpObject(SpObject.ArgType.Table, "type", (int)op, "session", session, "ud", proto);
        SpObject message = new SpObject(SpObject.ArgType.Table, "header", header, "arg", args ?? new SpObject(SpObject.ArgType.Null));
        return new SpStream(SpCodec.Encode(message));
    }

    public SpRpcResult Dispatch(SpStream stream)
    {
        SpObject message = SpCodec.Decode(stream.Buffer, 0, stream.Length);
        SpObject header = message["header"];
        SpObject arg = message["arg"];
        return new SpRpcResult
        {
            Op = (SpRpcOp)header["type"].AsInt(),
            Session = header["session"].AsInt(),
            Protocol = new SpProtocol(header["ud"].AsString()),
            Arg = arg != null && arg.Type == SpObject.ArgType.Null ? null : arg,
        };
    }
}
