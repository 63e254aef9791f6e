// Stand-in for Mono.Android's Org.Json (org.json) and Org.W3c.Dom (org.w3c.dom) bindings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Org.Json
{
    public class JSONException : Java.Lang.Exception { public JSONException(string s) : base(s) { } }

    public class JSONObject : Java.Lang.Object
    {
        internal readonly Dictionary<string, Java.Lang.Object> map = new Dictionary<string, Java.Lang.Object>();
        public JSONObject() { }
        public JSONObject(string json) { if (new JSONTokener(json).NextValue() is JSONObject o) foreach (var kv in o.map) map[kv.Key] = kv.Value; else throw new JSONException("Value is not a JSONObject"); }
        public int Length() => map.Count;
        public bool Has(string name) => map.ContainsKey(name);
        public bool IsNull(string name) => !map.TryGetValue(name, out var v) || v == null || v == Null;
        public static readonly Java.Lang.Object Null = new JsonNull();
        /// <summary>
        /// A null value is stored as a key with a null entry here; Android's JSONObject.put removes
        /// the mapping when the value is null.
        /// </summary>
        public JSONObject Put(string name, Java.Lang.Object value) { map[name] = value; return this; }
        public JSONObject Put(string name, string value) { map[name] = value; return this; }
        public JSONObject Put(string name, int value) { map[name] = value; return this; }
        public JSONObject Put(string name, long value) { map[name] = value; return this; }
        public JSONObject Put(string name, bool value) { map[name] = value; return this; }
        /// <summary>
        /// NaN and infinities are stored as their text here, while Android's put(String, double)
        /// throws JSONException for them.
        /// </summary>
        public JSONObject Put(string name, double value) { map[name] = new JsonNumber(value.ToString("R", CultureInfo.InvariantCulture)); return this; }
        public Java.Lang.Object Get(string name) => map.TryGetValue(name, out var v) ? v : throw new JSONException("No value for " + name);
        public Java.Lang.Object Opt(string name) => map.TryGetValue(name, out var v) ? v : null;
        public string GetString(string name) => Get(name).ToString();
        public string OptString(string name) => OptString(name, "");
        public string OptString(string name, string fallback) => map.TryGetValue(name, out var v) && v != null && v != Null ? v.ToString() : fallback;
        public int GetInt(string name) => int.TryParse(GetString(name), NumberStyles.Any, CultureInfo.InvariantCulture, out var i) ? i : (int)GetDouble(name);
        public int OptInt(string name, int fallback = 0) { try { return GetInt(name); } catch (System.Exception) { return fallback; } }
        public long GetLong(string name) => long.TryParse(GetString(name), NumberStyles.Any, CultureInfo.InvariantCulture, out var i) ? i : (long)GetDouble(name);
        public double GetDouble(string name) => double.TryParse(GetString(name), NumberStyles.Any, CultureInfo.InvariantCulture, out var d) ? d : throw new JSONException("Value at " + name + " is not a number");
        public bool GetBoolean(string name) => Get(name) is Java.Lang.Boolean b ? b.BooleanValue() : GetString(name) == "true" ? true : GetString(name) == "false" ? false : throw new JSONException("Value at " + name + " is not a boolean");
        public bool OptBoolean(string name, bool fallback = false) { try { return GetBoolean(name); } catch (System.Exception) { return fallback; } }
        public JSONObject GetJSONObject(string name) => Get(name) as JSONObject ?? throw new JSONException("Value at " + name + " is not a JSONObject");
        public JSONObject OptJSONObject(string name) => Opt(name) as JSONObject;
        public JSONArray GetJSONArray(string name) => Get(name) as JSONArray ?? throw new JSONException("Value at " + name + " is not a JSONArray");
        public JSONArray OptJSONArray(string name) => Opt(name) as JSONArray;
        public IEnumerable<string> Keys() => new List<string>(map.Keys);
        public Java.Lang.Object Remove(string name) { map.TryGetValue(name, out var v); map.Remove(name); return v; }
        public override string ToString()
        {
            var sb = new StringBuilder("{"); bool first = true;
            foreach (var kv in map) { if (!first) sb.Append(','); first = false; sb.Append(Quote(kv.Key)).Append(':').Append(Write(kv.Value)); }
            return sb.Append('}').ToString();
        }
        internal static string Write(Java.Lang.Object v) => v == null || v == Null ? "null" : v is Java.Lang.String s ? Quote(s.ToString()) : v.ToString();
        public static string Quote(string s)
        {
            var sb = new StringBuilder("\"");
            foreach (var c in s ?? "")
                switch (c)
                {
                    case '"': sb.Append("\\\""); break; case '\\': sb.Append("\\\\"); break; case '/': sb.Append("\\/"); break;
                    case '\n': sb.Append("\\n"); break; case '\r': sb.Append("\\r"); break; case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break; case '\f': sb.Append("\\f"); break;
                    default: if (c < 0x20) sb.Append("\\u").Append(((int)c).ToString("x4")); else sb.Append(c); break;
                }
            return sb.Append('"').ToString();
        }
        sealed class JsonNull : Java.Lang.Object { public override string ToString() => "null"; public override bool Equals(object o) => o == null || o is JsonNull; public override int GetHashCode() => 0; }
    }
    // a JSON number kept as written
    public sealed class JsonNumber : Java.Lang.Number
    {
        readonly string text;
        public JsonNumber(string text) { this.text = text; }
        public override int IntValue() => (int)DoubleValue();
        public override long LongValue() => long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var l) ? l : (long)DoubleValue();
        public override double DoubleValue() => double.Parse(text, CultureInfo.InvariantCulture);
        public override string ToString() => text;
    }

    public class JSONArray : Java.Lang.Object
    {
        internal readonly List<Java.Lang.Object> list = new List<Java.Lang.Object>();
        public JSONArray() { }
        public JSONArray(string json) { if (new JSONTokener(json).NextValue() is JSONArray a) list.AddRange(a.list); else throw new JSONException("Value is not a JSONArray"); }
        public int Length() => list.Count;
        public JSONArray Put(Java.Lang.Object value) { list.Add(value); return this; }
        public JSONArray Put(string value) { list.Add(value); return this; }
        public JSONArray Put(int value) { list.Add(value); return this; }
        public JSONArray Put(bool value) { list.Add(value); return this; }
        public Java.Lang.Object Get(int index) => index >= 0 && index < list.Count ? list[index] : throw new JSONException("Index " + index + " out of range [0.." + list.Count + ")");
        public Java.Lang.Object Opt(int index) => index >= 0 && index < list.Count ? list[index] : null;
        public string GetString(int index) => Get(index).ToString();
        public string OptString(int index) => Opt(index)?.ToString() ?? "";
        /// <summary>
        /// Text that is not a number makes double.Parse throw FormatException here, unlike
        /// Android's JSONArray.getInt, which throws JSONException.
        /// </summary>
        public int GetInt(int index) => (int)double.Parse(GetString(index), CultureInfo.InvariantCulture);
        public JSONObject GetJSONObject(int index) => Get(index) as JSONObject ?? throw new JSONException("Value at " + index + " is not a JSONObject");
        public JSONObject OptJSONObject(int index) => Opt(index) as JSONObject;
        public JSONArray GetJSONArray(int index) => Get(index) as JSONArray ?? throw new JSONException("Value at " + index + " is not a JSONArray");
        public override string ToString() => "[" + string.Join(",", list.ConvertAll(JSONObject.Write)) + "]";
    }

    public class JSONTokener : Java.Lang.Object
    {
        readonly string s; int pos;
        public JSONTokener(string s) { this.s = s ?? ""; }
        public Java.Lang.Object NextValue()
        {
            char c = NextClean();
            switch (c)
            {
                case '\0': throw new JSONException("End of input at character " + pos);
                case '{': return ReadObject();
                case '[': return ReadArray();
                case '"': case '\'': return ReadString(c);
                default:
                    pos--;
                    int start = pos;
                    while (pos < s.Length && ",:]}/\\\"[{;=# \t\r\n".IndexOf(s[pos]) < 0) pos++;
                    string lit = s.Substring(start, pos - start);
                    if (lit.Length == 0) throw new JSONException("Expected literal value at character " + pos);
                    if (lit == "null") return JSONObject.Null;
                    if (lit == "true") return Java.Lang.Boolean.True;
                    if (lit == "false") return Java.Lang.Boolean.False;
                    // Numbers come back as JsonNumber holding the literal text, not as the
                    // Integer, Long or Double that Android's tokener returns, so type checks
                    // against those classes fail.
                    if (double.TryParse(lit, NumberStyles.Float, CultureInfo.InvariantCulture, out _)) return new JsonNumber(lit);
                    return lit;
            }
        }
        char NextClean() { while (pos < s.Length && char.IsWhiteSpace(s[pos])) pos++; return pos < s.Length ? s[pos++] : '\0'; }
        JSONObject ReadObject()
        {
            var o = new JSONObject();
            if (NextClean() == '}') return o;
            pos--;
            while (true)
            {
                var key = NextValue()?.ToString();
                // Only ':' separates a key from its value here, and a key of any type is taken by
                // its text; Android also accepts '=' and '=>' and throws for keys that are not
                // strings.
                if (NextClean() != ':') throw new JSONException("Expected ':' after " + key);
                o.map[key] = NextValue();
                char c = NextClean();
                if (c == '}') return o;
                if (c != ',' && c != ';') throw new JSONException("Unterminated object at character " + pos);
            }
        }
        JSONArray ReadArray()
        {
            var a = new JSONArray();
            if (NextClean() == ']') return a;
            pos--;
            while (true)
            {
                a.list.Add(NextValue());
                char c = NextClean();
                if (c == ']') return a;
                if (c != ',' && c != ';') throw new JSONException("Unterminated array at character " + pos);
            }
        }
        Java.Lang.Object ReadString(char quote)
        {
            var sb = new StringBuilder();
            while (true)
            {
                if (pos >= s.Length) throw new JSONException("Unterminated string at character " + pos);
                char c = s[pos++];
                if (c == quote) return sb.ToString();
                if (c != '\\') { sb.Append(c); continue; }
                char e = s[pos++];
                switch (e)
                {
                    case 'u': sb.Append((char)Convert.ToInt32(s.Substring(pos, 4), 16)); pos += 4; break;
                    case 't': sb.Append('\t'); break; case 'b': sb.Append('\b'); break; case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break; case 'f': sb.Append('\f'); break; default: sb.Append(e); break;
                }
            }
        }
    }
}

namespace Org.W3c.Dom
{
    public interface INode : Android.Runtime.IJavaObject { string NodeName { get; } string TextContent { get; } }
    public interface IElement : INode { string GetAttribute(string name); }
    public interface IDocument : INode { IElement DocumentElement { get; } }
}

namespace Org.Xml.Sax
{
    public interface IXMLReader : Android.Runtime.IJavaObject { }
}
