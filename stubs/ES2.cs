// Stand-in for Easy Save 2 (ES2): values as files under Application.persistentDataPath, textures as PNG.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using ES2Internal;

public static class ES2
{
    public static bool Exists(string path)
    {
        string full = ES2Path.Full(path);
        return File.Exists(full) || Directory.Exists(full);
    }

    public static void Save<T>(T data, string path)
    {
        string full = ES2Path.Full(path);
        Directory.CreateDirectory(Path.GetDirectoryName(full));
        Texture2D tex = data as Texture2D;
        if (tex != null) File.WriteAllBytes(full, tex.EncodeToPNG());
        else File.WriteAllText(full, ES2Text.Write(data));
    }

    public static T Load<T>(string path)
    {
        string full = ES2Path.Full(path);
        if (typeof(T) == typeof(Texture2D)) return (T)(object)ReadImage(full);
        return (T)ES2Text.Read(File.ReadAllText(full), typeof(T));
    }

    public static Texture2D LoadImage(string path)
    {
        return ReadImage(ES2Path.Full(path));
    }

    // A path ending in / deletes that folder.
    public static void Delete(string path)
    {
        string full = ES2Path.Full(path);
        if (path.EndsWith("/")) { if (Directory.Exists(full)) Directory.Delete(full, true); }
        else if (File.Exists(full)) File.Delete(full);
    }

    private static Texture2D ReadImage(string full)
    {
        var tex = new Texture2D(2, 2);
        return tex.LoadImage(File.ReadAllBytes(full)) ? tex : null;
    }
}

namespace ES2Internal
{
    public static class ES2Path
    {
        // Settings after '?' (tags, encryption, password) are accepted and not used.
        public static string Full(string path)
        {
            int q = path.IndexOf('?');
            return Path.Combine(Application.persistentDataPath, q < 0 ? path : path.Substring(0, q));
        }
    }

    // Plain text: a value as invariant text; an array one escaped element a line.
    public static class ES2Text
    {
        public static string Write(object data)
        {
            var list = data as IList;
            if (list == null || data is string) return ToText(data);
            return string.Join("\n", list.Cast<object>().Select(o => ToText(o).Replace("\\", "\\\\").Replace("\n", "\\n")));
        }

        public static object Read(string text, Type type)
        {
            if (!type.IsArray) return FromText(text, type);
            string[] lines = text.Length == 0 ? new string[0] : text.Split('\n');
            Array arr = Array.CreateInstance(type.GetElementType(), lines.Length);
            for (int i = 0; i < lines.Length; i++)
                arr.SetValue(FromText(Unescape(lines[i]), type.GetElementType()), i);
            return arr;
        }

        private static string ToText(object o)
        {
            if (o is DateTime) return ((DateTime)o).ToString("o", CultureInfo.InvariantCulture);
            return Convert.ToString(o, CultureInfo.InvariantCulture);
        }

        private static object FromText(string s, Type type)
        {
            if (type == typeof(DateTime)) return DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
        }

        private static string Unescape(string s)
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length) { i++; sb.Append(s[i] == 'n' ? '\n' : s[i]); }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }
    }
}
