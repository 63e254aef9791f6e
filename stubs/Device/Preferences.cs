// Stand-in for Android's shared_prefs folder: each preferences store is kept in a file of the device's data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Android.Content;

namespace Device
{
    /// <summary>
    /// Keeps each preferences store as tab-separated type, key and value lines in a .txt file named
    /// after the escaped store name, where Android writes an XML file; Store rewrites the whole
    /// file and Load reads it back into a dictionary, both under one lock on the folder path.
    /// </summary>
    static class Preferences
    {
        // one "type<TAB>key<TAB>value" line per entry
        public static void Install(string folder)
        {
            Directory.CreateDirectory(folder);
            string File(string name) => Path.Combine(folder, Uri.EscapeDataString(name == "" ? "default" : name) + ".txt");
            SharedPreferences.Store = (name, values) =>
            {
                var lines = values.Select(kv => kv.Value switch
                {
                    bool b => "b\t" + Esc(kv.Key) + "\t" + b,
                    int i => "i\t" + Esc(kv.Key) + "\t" + i,
                    long l => "l\t" + Esc(kv.Key) + "\t" + l,
                    float f => "f\t" + Esc(kv.Key) + "\t" + f.ToString("R", CultureInfo.InvariantCulture),
                    IEnumerable<string> set when !(kv.Value is string) => "set\t" + Esc(kv.Key) + "\t" + string.Join("\u001f", set.Select(Esc)),
                    _ => "s\t" + Esc(kv.Key) + "\t" + Esc(kv.Value?.ToString())
                });
                lock (folder) System.IO.File.WriteAllLines(File(name), lines);
            };
            SharedPreferences.Load = name =>
            {
                var values = new Dictionary<string, object>();
                lock (folder)
                {
                    if (!System.IO.File.Exists(File(name))) return values;
                    foreach (var line in System.IO.File.ReadAllLines(File(name)))
                    {
                        var p = line.Split('\t');
                        if (p.Length != 3) continue;
                        string key = Unesc(p[1]), v = p[2];
                        values[key] = p[0] switch
                        {
                            "b" => bool.Parse(v),
                            "i" => int.Parse(v, CultureInfo.InvariantCulture),
                            "l" => long.Parse(v, CultureInfo.InvariantCulture),
                            "f" => float.Parse(v, CultureInfo.InvariantCulture),
                            "set" => v.Length == 0 ? new List<string>() : v.Split('\u001f').Select(Unesc).ToList(),
                            _ => (object)Unesc(v)
                        };
                    }
                }
                return values;
            };
        }
        static string Esc(string s) => (s ?? "").Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\u001f", "\\u");
        static string Unesc(string s)
        {
            var b = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
                char c = s[++i];
                b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c == 'u' ? '\u001f' : c);
            }
            return b.ToString();
        }
    }
}
