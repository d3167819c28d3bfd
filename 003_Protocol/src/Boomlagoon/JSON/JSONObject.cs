/*
 * Parses JSON text into a tree of JSONObject, JSONArray and JSONValue nodes by recursive descent,
 * and writes the tree back through ToString. Parse drives ReadValue, which calls itself for nested
 * objects and arrays and uses ReadString and Expect. All of them share one position passed by ref,
 * and each moves it past what it consumed. Bad input shows up either as a FormatException thrown
 * on purpose or as an index or range exception from reading past the end, and Parse turns all of
 * these into null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Boomlagoon.JSON
{
    /// <summary>
    /// A JSON object: named JSONValues in the order they were read. Parse returns null when the text
    /// is not a JSON object; the getters return null for a missing name or a value of another type.
    /// </summary>
    public class JSONObject
    {
        /// <summary>
        /// A list rather than a dictionary keeps keys in read order for ToString and allows a
        /// repeated key, in which case Get finds the first of them.
        /// </summary>
        private readonly List<KeyValuePair<string, JSONValue>> values = new List<KeyValuePair<string, JSONValue>>();

        public bool ContainsKey(string key)
        {
            return Get(key) != null;
        }

        public string GetString(string key)
        {
            JSONValue value = Get(key);
            return value == null ? null : value.Str;
        }

        public JSONObject GetObject(string key)
        {
            JSONValue value = Get(key);
            return value == null ? null : value.Obj;
        }

        public JSONArray GetArray(string key)
        {
            JSONValue value = Get(key);
            return value == null ? null : value.Array;
        }

        public void Add(string key, JSONValue value)
        {
            values.Add(new KeyValuePair<string, JSONValue>(key, value));
        }

        private JSONValue Get(string key)
        {
            foreach (KeyValuePair<string, JSONValue> pair in values)
            {
                if (pair.Key == key)
                    return pair.Value;
            }
            return null;
        }

        public override string ToString()
        {
            List<string> parts = new List<string>();
            foreach (KeyValuePair<string, JSONValue> pair in values)
                parts.Add(JSONValue.Quote(pair.Key) + ":" + pair.Value.ToString());
            return "{" + string.Join(",", parts.ToArray()) + "}";
        }

        public static JSONObject Parse(string text)
        {
            if (string.IsNullOrEmpty(text))
                return null;
            try
            {
                int pos = 0;
                JSONValue value = ReadValue(text, ref pos);
                SkipSpace(text, ref pos);
                // Only whitespace may follow the value: for "{}x" pos stops at 2 of 3 and the
                // result is null.
                return (pos == text.Length) ? value.Obj : null;
            }
            catch (FormatException)
            {
                return null;
            }
            catch (ArgumentOutOfRangeException)
            {
                return null;
            }
            catch (IndexOutOfRangeException)
            {
                // Reading past the end lands here, as for {"a":1 with no closing brace, where
                // text[pos] is read at text.Length.
                return null;
            }
        }

        private static void SkipSpace(string text, ref int pos)
        {
            while (pos < text.Length && char.IsWhiteSpace(text[pos]))
                pos++;
        }

        private static void Expect(string text, ref int pos, char c)
        {
            SkipSpace(text, ref pos);
            // At the end of the text this indexing throws IndexOutOfRangeException instead of the
            // FormatException, and Parse maps both to null.
            if (text[pos] != c)
                throw new FormatException("expected " + c + " at " + pos);
            pos++;
        }

        private static JSONValue ReadValue(string text, ref int pos)
        {
            SkipSpace(text, ref pos);
            char c = text[pos];
            if (c == '{')
            {
                JSONObject obj = new JSONObject();
                pos++;
                SkipSpace(text, ref pos);
                if (text[pos] == '}') { pos++; return new JSONValue(obj); }
                while (true)
                {
                    SkipSpace(text, ref pos);
                    // A trailing comma, as in {"a":1,}, reaches here with '}' and fails because it
                    // is not a string.
                    string key = ReadString(text, ref pos);
                    Expect(text, ref pos, ':');
                    obj.Add(key, ReadValue(text, ref pos));
                    SkipSpace(text, ref pos);
                    // The separator is consumed before it is tested, so the next line looks at pos
                    // - 1, and a reported position is one past the bad character.
                    if (text[pos++] == '}') return new JSONValue(obj);
                    if (text[pos - 1] != ',') throw new FormatException("expected , or } at " + pos);
                }
            }
            if (c == '[')
            {
                JSONArray array = new JSONArray();
                pos++;
                SkipSpace(text, ref pos);
                if (text[pos] == ']') { pos++; return new JSONValue(array); }
                while (true)
                {
                    // After a comma an element is required: for [1,] ReadValue meets ']', scans no
                    // number characters, and double.Parse fails on the empty string.
                    array.Add(ReadValue(text, ref pos));
                    SkipSpace(text, ref pos);
                    if (text[pos++] == ']') return new JSONValue(array);
                    if (text[pos - 1] != ',') throw new FormatException("expected , or ] at " + pos);
                }
            }
            if (c == '"')
                return new JSONValue(ReadString(text, ref pos));
            // Only a prefix is compared, so truex is read as true and the leftover x is rejected
            // further up.
            if (string.CompareOrdinal(text, pos, "true", 0, 4) == 0) { pos += 4; return new JSONValue(true); }
            if (string.CompareOrdinal(text, pos, "false", 0, 5) == 0) { pos += 5; return new JSONValue(false); }
            if (string.CompareOrdinal(text, pos, "null", 0, 4) == 0) { pos += 4; return new JSONValue(JSONValueType.Null); }

            int start = pos;
            // The scan accepts these characters in any order and leaves validation to
            // double.Parse: 1-2 is scanned whole and then fails.
            while (pos < text.Length && "+-0123456789.eE".IndexOf(text[pos]) >= 0)
                pos++;
            // The invariant culture keeps '.' as the decimal mark whatever the device's regional
            // settings are.
            return new JSONValue(double.Parse(text.Substring(start, pos - start), NumberStyles.Float, CultureInfo.InvariantCulture));
        }

        private static string ReadString(string text, ref int pos)
        {
            if (text[pos] != '"')
                throw new FormatException("expected string at " + pos);
            StringBuilder sb = new StringBuilder();
            pos++;
            while (text[pos] != '"')
            {
                char c = text[pos++];
                if (c != '\\')
                {
                    sb.Append(c);
                    continue;
                }
                c = text[pos++];
                switch (c)
                {
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'u':
                        sb.Append((char)int.Parse(text.Substring(pos, 4), NumberStyles.HexNumber));
                        pos += 4;
                        break;
                    // Covers \", \\ and \/, which stand for the character itself; any other
                    // escaped character is also kept as it is.
                    default: sb.Append(c); break;
                }
            }
            pos++;
            return sb.ToString();
        }
    }
}
