// Replacement for the SimpleJSON library, written from the game's callers: a JSON tree
// (objects, arrays, strings, numbers, bools, null) that parses and prints JSON text and writes
// and reads a compact binary form (a type tag byte, then the content, recursively), which the
// game uses for its save files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace SimpleJSON
{
    /// <summary>Tags of the binary form; each node is written as its tag byte followed by its content.</summary>
    enum JSONBinaryTag : byte
    {
        Array = 1,
        Object = 2,
        String = 3,
        Number = 4,
        Bool = 5,
        Null = 6
    }

    /// <summary>
    /// Base of every node. Reading a key or index that is not there gives a JSONNull, which
    /// compares equal to null, converts to a null string and to zero/false, and gives empty
    /// containers from AsArray/AsObject.
    /// </summary>
    public abstract class JSONNode
    {
        public virtual JSONNode this[string key] { get { return new JSONNull(); } }

        public virtual JSONNode this[int index] { get { return new JSONNull(); } }

        public virtual int Count { get { return 0; } }

        public virtual string Value { get { return ToString(); } }

        public virtual double AsDouble
        {
            get
            {
                double d;
                if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                    return d;
                bool b;
                return bool.TryParse(Value, out b) && b ? 1 : 0;
            }
        }

        public virtual int AsInt { get { return (int)AsDouble; } }

        public virtual long AsLong
        {
            get
            {
                long l;
                return long.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out l) ? l : (long)AsDouble;
            }
        }

        public virtual float AsFloat { get { return (float)AsDouble; } }

        public virtual bool AsBool
        {
            get
            {
                bool b;
                return bool.TryParse(Value, out b) ? b : AsDouble != 0;
            }
        }

        public virtual JSONArray AsArray { get { return this as JSONArray; } }

        public virtual JSONObject AsObject { get { return this as JSONObject; } }

        /// <summary>Compact JSON text of this node.</summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            WriteText(sb);
            return sb.ToString();
        }

        internal abstract void WriteText(StringBuilder sb);

        public abstract void SerializeBinary(BinaryWriter writer);

        /// <summary>Reads one node (and everything inside it) in the form SerializeBinary writes.</summary>
        public static JSONNode DeserializeBinary(BinaryReader reader)
        {
            JSONBinaryTag tag = (JSONBinaryTag)reader.ReadByte();
            switch (tag)
            {
                case JSONBinaryTag.Array:
                {
                    int count = reader.ReadInt32();
                    JSONArray array = new JSONArray();
                    for (int i = 0; i < count; i++)
                        array.Add(DeserializeBinary(reader));
                    return array;
                }
                case JSONBinaryTag.Object:
                {
                    int count = reader.ReadInt32();
                    JSONObject obj = new JSONObject();
                    for (int i = 0; i < count; i++)
                    {
                        string key = reader.ReadString();
                        obj.Add(key, DeserializeBinary(reader));
                    }
                    return obj;
                }
                case JSONBinaryTag.String:
                    return new JSONString(reader.ReadString());
                case JSONBinaryTag.Number:
                    return new JSONNumber(reader.ReadDouble());
                case JSONBinaryTag.Bool:
                    return new JSONBool(reader.ReadBoolean());
                case JSONBinaryTag.Null:
                    return new JSONNull();
                default:
                    throw new InvalidDataException("Unknown JSON binary tag " + (int)tag);
            }
        }

        public static implicit operator JSONNode(string s)
        {
            return s == null ? (JSONNode)new JSONNull() : new JSONString(s);
        }

        public static implicit operator JSONNode(double d)
        {
            return new JSONNumber(d);
        }

        public static implicit operator string(JSONNode node)
        {
            return IsNullNode(node) ? null : node.Value;
        }

        public static implicit operator long(JSONNode node)
        {
            return IsNullNode(node) ? 0 : node.AsLong;
        }

        static bool IsNullNode(object o)
        {
            return o is null || o is JSONNull;
        }

        /// <summary>A missing key, a JSON null and a C# null are all equal to each other; other nodes compare by reference.</summary>
        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b))
                return true;
            bool aNull = IsNullNode(a);
            bool bNull = IsNullNode(b);
            return aNull || bNull ? aNull && bNull : a.Equals(b);
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        internal static void WriteQuoted(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ')
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else
                            sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }
    }

    /// <summary>An ordered set of key/value pairs; adding an existing key replaces its value.</summary>
    public class JSONObject : JSONNode
    {
        readonly List<string> keys = new List<string>();
        readonly Dictionary<string, JSONNode> values = new Dictionary<string, JSONNode>();

        /// <summary>
        /// Reading a key that is not there gives a new JSONNull here, and this indexer has no
        /// setter. In SimpleJSON, object entries can be assigned through the indexer, and a missing
        /// key reads as a placeholder that adds the key to the object once a value is assigned to
        /// it.
        /// </summary>
        public override JSONNode this[string key]
        {
            get
            {
                JSONNode node;
                return key != null && values.TryGetValue(key, out node) ? node : new JSONNull();
            }
        }

        public override int Count { get { return keys.Count; } }

        /// <summary>
        /// A null key throws here, from the dictionary lookup. SimpleJSON's JSONObject.Add stores
        /// an item with a null key under a newly generated unique key.
        /// </summary>
        public void Add(string key, JSONNode value)
        {
            if (value is null)
                value = new JSONNull();
            if (!values.ContainsKey(key))
                keys.Add(key);
            values[key] = value;
        }

        internal override void WriteText(StringBuilder sb)
        {
            sb.Append('{');
            for (int i = 0; i < keys.Count; i++)
            {
                if (i > 0)
                    sb.Append(',');
                WriteQuoted(sb, keys[i]);
                sb.Append(':');
                values[keys[i]].WriteText(sb);
            }
            sb.Append('}');
        }

        public override void SerializeBinary(BinaryWriter writer)
        {
            writer.Write((byte)JSONBinaryTag.Object);
            writer.Write(keys.Count);
            foreach (string key in keys)
            {
                writer.Write(key);
                values[key].SerializeBinary(writer);
            }
        }
    }

    /// <summary>A list of nodes; an index outside it reads as a missing node.</summary>
    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> items = new List<JSONNode>();

        public override JSONNode this[int index]
        {
            get { return index >= 0 && index < items.Count ? items[index] : new JSONNull(); }
        }

        public override int Count { get { return items.Count; } }

        public void Add(JSONNode value)
        {
            items.Add(value is null ? new JSONNull() : value);
        }

        internal override void WriteText(StringBuilder sb)
        {
            sb.Append('[');
            for (int i = 0; i < items.Count; i++)
            {
                if (i > 0)
                    sb.Append(',');
                items[i].WriteText(sb);
            }
            sb.Append(']');
        }

        public override void SerializeBinary(BinaryWriter writer)
        {
            writer.Write((byte)JSONBinaryTag.Array);
            writer.Write(items.Count);
            foreach (JSONNode item in items)
                item.SerializeBinary(writer);
        }
    }

    public class JSONString : JSONNode
    {
        readonly string data;

        public JSONString(string value)
        {
            data = value ?? string.Empty;
        }

        public override string Value { get { return data; } }

        internal override void WriteText(StringBuilder sb)
        {
            WriteQuoted(sb, data);
        }

        public override void SerializeBinary(BinaryWriter writer)
        {
            writer.Write((byte)JSONBinaryTag.String);
            writer.Write(data);
        }
    }

    public class JSONNumber : JSONNode
    {
        readonly double data;

        public JSONNumber(double value)
        {
            data = value;
        }

        /// <summary>A number given as text; text that is not a number gives 0.</summary>
        public JSONNumber(string value)
        {
            double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out data);
        }

        public override string Value { get { return data.ToString("R", CultureInfo.InvariantCulture); } }

        public override double AsDouble { get { return data; } }

        public override long AsLong { get { return (long)data; } }

        public override bool AsBool { get { return data != 0; } }

        /// <summary>True for boxed numeric primitives (not enums, strings or null).</summary>
        public static bool IsNumeric(object value)
        {
            return value is int || value is long || value is float || value is double || value is decimal
                || value is short || value is ushort || value is uint || value is ulong || value is byte || value is sbyte;
        }

        internal override void WriteText(StringBuilder sb)
        {
            sb.Append(double.IsFinite(data) ? Value : "null");
        }

        public override void SerializeBinary(BinaryWriter writer)
        {
            writer.Write((byte)JSONBinaryTag.Number);
            writer.Write(data);
        }
    }

    public class JSONBool : JSONNode
    {
        readonly bool data;

        public JSONBool(bool value)
        {
            data = value;
        }

        public override string Value { get { return data ? "true" : "false"; } }

        public override double AsDouble { get { return data ? 1 : 0; } }

        public override bool AsBool { get { return data; } }

        internal override void WriteText(StringBuilder sb)
        {
            sb.Append(Value);
        }

        public override void SerializeBinary(BinaryWriter writer)
        {
            writer.Write((byte)JSONBinaryTag.Bool);
            writer.Write(data);
        }
    }

    /// <summary>JSON null, and what a missing key or index reads as.</summary>
    public class JSONNull : JSONNode
    {
        /// <summary>
        /// In this stub, JSON null's Value is the empty string, so AsDouble, AsLong and AsBool come
        /// out as 0 and false through the base parsing. In SimpleJSON, JSONNull's Value is the text
        /// "null".
        /// </summary>
        public override string Value { get { return string.Empty; } }

        public override JSONArray AsArray { get { return new JSONArray(); } }

        public override JSONObject AsObject { get { return new JSONObject(); } }

        internal override void WriteText(StringBuilder sb)
        {
            sb.Append("null");
        }

        public override void SerializeBinary(BinaryWriter writer)
        {
            writer.Write((byte)JSONBinaryTag.Null);
        }
    }

    /// <summary>Parses JSON text into a node tree.</summary>
    public static class JSON
    {
        /// <summary>Returns null for empty text; throws FormatException on malformed text.</summary>
        public static JSONNode Parse(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return null;
            int pos = 0;
            JSONNode node = ParseValue(text, ref pos);
            SkipSpace(text, ref pos);
            if (pos < text.Length)
                throw Error(text, pos);
            return node;
        }

        static FormatException Error(string text, int pos)
        {
            return new FormatException("JSON parse error at position " + pos);
        }

        static void SkipSpace(string text, ref int pos)
        {
            while (pos < text.Length && char.IsWhiteSpace(text[pos]))
                pos++;
        }

        static void Expect(string text, ref int pos, char c)
        {
            SkipSpace(text, ref pos);
            if (pos >= text.Length || text[pos] != c)
                throw Error(text, pos);
            pos++;
        }

        static JSONNode ParseValue(string text, ref int pos)
        {
            SkipSpace(text, ref pos);
            if (pos >= text.Length)
                throw Error(text, pos);
            char c = text[pos];
            if (c == '{')
            {
                pos++;
                JSONObject obj = new JSONObject();
                SkipSpace(text, ref pos);
                if (pos < text.Length && text[pos] == '}')
                {
                    pos++;
                    return obj;
                }
                while (true)
                {
                    SkipSpace(text, ref pos);
                    if (pos >= text.Length || text[pos] != '"')
                        throw Error(text, pos);
                    string key = ParseString(text, ref pos);
                    Expect(text, ref pos, ':');
                    obj.Add(key, ParseValue(text, ref pos));
                    SkipSpace(text, ref pos);
                    if (pos < text.Length && text[pos] == ',')
                    {
                        pos++;
                        continue;
                    }
                    Expect(text, ref pos, '}');
                    return obj;
                }
            }
            if (c == '[')
            {
                pos++;
                JSONArray array = new JSONArray();
                SkipSpace(text, ref pos);
                if (pos < text.Length && text[pos] == ']')
                {
                    pos++;
                    return array;
                }
                while (true)
                {
                    array.Add(ParseValue(text, ref pos));
                    SkipSpace(text, ref pos);
                    if (pos < text.Length && text[pos] == ',')
                    {
                        pos++;
                        continue;
                    }
                    Expect(text, ref pos, ']');
                    return array;
                }
            }
            if (c == '"')
                return new JSONString(ParseString(text, ref pos));
            int start = pos;
            while (pos < text.Length && (char.IsLetterOrDigit(text[pos]) || text[pos] == '-' || text[pos] == '+' || text[pos] == '.'))
                pos++;
            string token = text.Substring(start, pos - start);
            switch (token)
            {
                case "true": return new JSONBool(true);
                case "false": return new JSONBool(false);
                case "null": return new JSONNull();
            }
            double d;
            if (token.Length == 0 || !double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                throw Error(text, start);
            return new JSONNumber(d);
        }

        static string ParseString(string text, ref int pos)
        {
            pos++;
            StringBuilder sb = new StringBuilder();
            while (true)
            {
                if (pos >= text.Length)
                    throw Error(text, pos);
                char c = text[pos++];
                if (c == '"')
                    return sb.ToString();
                if (c != '\\')
                {
                    sb.Append(c);
                    continue;
                }
                if (pos >= text.Length)
                    throw Error(text, pos);
                char e = text[pos++];
                switch (e)
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u':
                        if (pos + 4 > text.Length)
                            throw Error(text, pos);
                        sb.Append((char)int.Parse(text.Substring(pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                        pos += 4;
                        break;
                    default: sb.Append(e); break;
                }
            }
        }
    }
}
