// Stand-in for the JSONObject library the game uses as VK.JSONObject: a JSON tree with real parsing
// (through System.Text.Json) and printing, in the shape the game's callers use it
// (.ln/.n/.str/.b/.list/.keys, indexers, AddField/Add, print, static obj/arr/IsNull).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace VK
{
    public class JSONObject
    {
        public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

        public Type type = Type.NULL;
        public List<JSONObject> list = new List<JSONObject>();
        public List<string> keys = new List<string>();
        public string str;
        public long ln;
        private double d;
        public bool b;
        private bool isInteger;

        public float n { get { return (float)d; } }

        public static JSONObject obj { get { return new JSONObject(Type.OBJECT); } }
        public static JSONObject arr { get { return new JSONObject(Type.ARRAY); } }

        public JSONObject() { }

        public JSONObject(Type t) { type = t; }

        public JSONObject(long value) { SetNumber(value); }

        // Parses JSON text; text that is not JSON gives a NULL object. Trailing NULs (left by the
        // zero-padded cipher) and whitespace are ignored.
        public JSONObject(string text)
        {
            if (string.IsNullOrEmpty(text))
                return;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(text.TrimEnd('\0', ' ', '\r', '\n', '\t'),
                    new JsonDocumentOptions { AllowTrailingCommas = true }))
                    Read(doc.RootElement);
            }
            catch (JsonException)
            {
                type = Type.NULL;
            }
        }

        private void Read(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    type = Type.OBJECT;
                    foreach (JsonProperty p in e.EnumerateObject())
                    {
                        JSONObject child = new JSONObject();
                        child.Read(p.Value);
                        keys.Add(p.Name);
                        list.Add(child);
                    }
                    break;
                case JsonValueKind.Array:
                    type = Type.ARRAY;
                    foreach (JsonElement item in e.EnumerateArray())
                    {
                        JSONObject child = new JSONObject();
                        child.Read(item);
                        list.Add(child);
                    }
                    break;
                case JsonValueKind.String:
                    type = Type.STRING;
                    str = e.GetString();
                    break;
                case JsonValueKind.Number:
                    long l;
                    if (e.TryGetInt64(out l))
                        SetNumber(l);
                    else
                        SetNumber(e.GetDouble());
                    break;
                case JsonValueKind.True:
                case JsonValueKind.False:
                    type = Type.BOOL;
                    b = e.GetBoolean();
                    break;
                default:
                    type = Type.NULL;
                    break;
            }
        }

        private void SetNumber(long value)
        {
            type = Type.NUMBER;
            isInteger = true;
            ln = value;
            d = value;
        }

        private void SetNumber(double value)
        {
            type = Type.NUMBER;
            isInteger = false;
            d = value;
            ln = (long)value;
        }

        private static JSONObject Of(string value)
        {
            JSONObject o = new JSONObject(Type.STRING);
            o.str = value;
            return o;
        }

        private static JSONObject Of(bool value)
        {
            JSONObject o = new JSONObject(Type.BOOL);
            o.b = value;
            return o;
        }

        private static JSONObject Of(double value)
        {
            JSONObject o = new JSONObject();
            o.SetNumber(value);
            return o;
        }

        public static bool IsNull(JSONObject o)
        {
            return o == null || o.type == Type.NULL;
        }

        // The field of that name, or null when there is none (or this is not an object).
        public JSONObject this[string name]
        {
            get { return GetField(name); }
        }

        public JSONObject this[int index]
        {
            get { return list[index]; }
        }

        public JSONObject GetField(string name)
        {
            if (type != Type.OBJECT)
                return null;
            int i = keys.IndexOf(name);
            return i < 0 ? null : list[i];
        }

        public bool HasField(string name)
        {
            return GetField(name) != null;
        }

        // Appends to an array; a NULL object becomes an array. A value added to an object
        // without a name is stored under its position.
        public void Add(JSONObject value)
        {
            if (type == Type.NULL)
                type = Type.ARRAY;
            if (type == Type.OBJECT)
                keys.Add(list.Count.ToString(CultureInfo.InvariantCulture));
            list.Add(value);
        }

        public void AddField(string name, JSONObject value)
        {
            if (type == Type.NULL)
                type = Type.OBJECT;
            if (type == Type.OBJECT)
                keys.Add(name);
            list.Add(value);
        }

        public void AddField(string name, string value) { AddField(name, Of(value)); }
        public void AddField(string name, bool value) { AddField(name, Of(value)); }
        public void AddField(string name, int value) { AddField(name, new JSONObject((long)value)); }
        public void AddField(string name, long value) { AddField(name, new JSONObject(value)); }
        public void AddField(string name, float value) { AddField(name, Of((double)value)); }
        public void AddField(string name, double value) { AddField(name, Of(value)); }

        // Appends a string value; with raw set, the text is taken as JSON instead.
        public void AddField(bool raw, string value) { Add(raw ? new JSONObject(value) : Of(value)); }
        public void AddField(bool value) { Add(Of(value)); }
        public void AddField(int value) { Add(new JSONObject((long)value)); }
        public void AddField(long value) { Add(new JSONObject(value)); }

        public string print()
        {
            StringBuilder sb = new StringBuilder();
            Print(sb);
            return sb.ToString();
        }

        public override string ToString()
        {
            return print();
        }

        private void Print(StringBuilder sb)
        {
            switch (type)
            {
                case Type.OBJECT:
                    sb.Append('{');
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (i > 0) sb.Append(',');
                        PrintString(sb, keys[i]);
                        sb.Append(':');
                        PrintValue(sb, list[i]);
                    }
                    sb.Append('}');
                    break;
                case Type.ARRAY:
                    sb.Append('[');
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (i > 0) sb.Append(',');
                        PrintValue(sb, list[i]);
                    }
                    sb.Append(']');
                    break;
                case Type.STRING:
                    PrintString(sb, str);
                    break;
                case Type.NUMBER:
                    sb.Append(isInteger ? ln.ToString(CultureInfo.InvariantCulture) : d.ToString("R", CultureInfo.InvariantCulture));
                    break;
                case Type.BOOL:
                    sb.Append(b ? "true" : "false");
                    break;
                default:
                    sb.Append("null");
                    break;
            }
        }

        private static void PrintValue(StringBuilder sb, JSONObject value)
        {
            if (value == null)
                sb.Append("null");
            else
                value.Print(sb);
        }

        // Escapes quotes, backslashes, control and non-ASCII characters (the request text goes
        // through an ASCII encoder).
        private static void PrintString(StringBuilder sb, string s)
        {
            if (s == null)
            {
                sb.Append("null");
                return;
            }
            sb.Append('"');
            foreach (char c in s)
            {
                if (c == '"' || c == '\\')
                    sb.Append('\\').Append(c);
                else if (c == '\n')
                    sb.Append("\\n");
                else if (c < 0x20 || c > 0x7e)
                    sb.Append("\\u").Append(((int)c).ToString("x4"));
                else
                    sb.Append(c);
            }
            sb.Append('"');
        }
    }
}
