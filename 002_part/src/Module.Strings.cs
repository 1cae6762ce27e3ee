using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The string getters that the program calls with an id. They decode nothing: each returns the
/// value that the setting file strings.txt beside the program gives the id (one "id=value" a
/// line), else the placeholder "&lt;string id&gt;".
/// </summary>
internal partial class Module
{
    private static Dictionary<uint, string> strings;

    private static string Lookup(uint id)
    {
        if (strings == null)
        {
            Dictionary<uint, string> read = new Dictionary<uint, string>();
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "strings.txt");
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int split = line.IndexOf('=');
                    uint key;
                    if (split > 0 && uint.TryParse(line.Substring(0, split).Trim(), out key))
                    {
                        read[key] = line.Substring(split + 1);
                    }
                }
            }
            strings = read;
        }
        string value;
        return strings.TryGetValue(id, out value) ? value : "<string " + id + ">";
    }

    internal static T bl<T>(uint id) => (T)(object)Lookup(id);

    internal static T bm<T>(uint id) => (T)(object)Lookup(id);

    internal static T bn<T>(uint id) => (T)(object)Lookup(id);

    internal static T bo<T>(uint id) => (T)(object)Lookup(id);

    internal static T bp<T>(uint id) => (T)(object)Lookup(id);

    internal static T bq<T>(uint id) => (T)(object)Lookup(id);

    internal static T br<T>(uint id) => (T)(object)Lookup(id);

    internal static T bs<T>(uint id) => (T)(object)Lookup(id);

    internal static T bt<T>(uint id) => (T)(object)Lookup(id);

    internal static T bu<T>(uint id) => (T)(object)Lookup(id);

    internal static T bv<T>(uint id) => (T)(object)Lookup(id);

    internal static T bw<T>(uint id) => (T)(object)Lookup(id);

    internal static T bx<T>(uint id) => (T)(object)Lookup(id);

    internal static T bz<T>(uint id) => (T)(object)Lookup(id);

    internal static T ca<T>(uint id) => (T)(object)Lookup(id);

    internal static T cb<T>(uint id) => (T)(object)Lookup(id);

    internal static T cc<T>(uint id) => (T)(object)Lookup(id);

    internal static T ResolveText<T>(uint id) => (T)(object)Lookup(id);

    internal static T ResolveCaption<T>(uint id) => (T)(object)Lookup(id);

    internal static T ResolveFormat<T>(uint id) => (T)(object)Lookup(id);

    internal static T ResolvePath<T>(uint id) => (T)(object)Lookup(id);

    internal static T ResolveStatus<T>(uint id) => (T)(object)Lookup(id);

    internal static T GetString1<T>(uint id) => (T)(object)Lookup(id);

    internal static T GetString2<T>(uint id) => (T)(object)Lookup(id);

    internal static T GetString3<T>(uint id) => (T)(object)Lookup(id);

    internal static T GetString4<T>(uint id) => (T)(object)Lookup(id);

    internal static T GetString5<T>(uint id) => (T)(object)Lookup(id);

    internal static T DecodeString1<T>(uint id) => (T)(object)Lookup(id);

    internal static T DecodeString2<T>(uint id) => (T)(object)Lookup(id);

    internal static T DecodeString3<T>(uint id) => (T)(object)Lookup(id);

    internal static T DecodeString4<T>(uint id) => (T)(object)Lookup(id);

    internal static T DecodeString5<T>(uint id) => (T)(object)Lookup(id);
}
