// Stand-in for Unity's UnityEngine: PlayerPrefs, kept in a plain text file so that a profile survives
// a restart. The game runs on it here; it plays and renders nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // Values are int or string, by key. The file holds one "i|s <tab> key <tab> value" line each.
        static Dictionary<string, object> values;
        static string loadedFrom;
        static string filePath;

        public static string FilePath
        {
            get
            {
                if (filePath != null)
                {
                    return filePath;
                }
                string fromEnvironment = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
                if (!string.IsNullOrEmpty(fromEnvironment))
                {
                    return fromEnvironment;
                }
                string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                return Path.Combine(local, "Battleship", "PlayerPrefs.txt");
            }
            set
            {
                filePath = value;
                values = null;
            }
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Write();
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? "";
            Write();
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
            {
                Write();
            }
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Write();
        }

        public static void Save()
        {
            Write();
        }

        static Dictionary<string, object> Values
        {
            get
            {
                string path = FilePath;
                if (values == null || loadedFrom != path)
                {
                    values = Read(path);
                    loadedFrom = path;
                }
                return values;
            }
        }

        static Dictionary<string, object> Read(string path)
        {
            Dictionary<string, object> read = new Dictionary<string, object>();
            if (!File.Exists(path))
            {
                return read;
            }
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                string[] fields = line.Split('\t');
                int number;
                if (fields.Length != 3)
                {
                    continue;
                }
                if (fields[0] == "s")
                {
                    read[Unescape(fields[1])] = Unescape(fields[2]);
                }
                else if (fields[0] == "i" && int.TryParse(fields[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                {
                    read[Unescape(fields[1])] = number;
                }
            }
            return read;
        }

        static void Write()
        {
            string path = FilePath;
            Dictionary<string, object> current = Values;
            List<string> keys = new List<string>(current.Keys);
            keys.Sort(StringComparer.Ordinal);
            StringBuilder text = new StringBuilder("# PlayerPrefs: type (i or s), key and value, tab separated\n");
            foreach (string key in keys)
            {
                object value = current[key];
                if (value is int)
                {
                    text.Append("i\t").Append(Escape(key)).Append('\t').Append(((int)value).ToString(CultureInfo.InvariantCulture)).Append('\n');
                }
                else
                {
                    text.Append("s\t").Append(Escape(key)).Append('\t').Append(Escape((string)value)).Append('\n');
                }
            }
            try
            {
                string directory = Path.GetDirectoryName(Path.GetFullPath(path));
                Directory.CreateDirectory(directory);
                string temporary = path + ".tmp";
                File.WriteAllText(temporary, text.ToString(), new UTF8Encoding(false));
                File.Move(temporary, path, true);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                Debug.LogError("PlayerPrefs could not be saved to " + path + ": " + e.Message);
            }
        }

        // Backslash, tab, line breaks and any other control or surrogate character become \uXXXX.
        static string Escape(string text)
        {
            StringBuilder escaped = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                if (c == '\\' || char.IsControl(c) || char.IsSurrogate(c) || c == '\u2028' || c == '\u2029')
                {
                    escaped.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
                }
                else
                {
                    escaped.Append(c);
                }
            }
            return escaped.ToString();
        }

        static string Unescape(string text)
        {
            StringBuilder plain = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                int unit;
                if (text[i] == '\\' && i + 5 < text.Length && text[i + 1] == 'u'
                    && int.TryParse(text.Substring(i + 2, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out unit))
                {
                    plain.Append((char)unit);
                    i += 5;
                }
                else
                {
                    plain.Append(text[i]);
                }
            }
            return plain.ToString();
        }
    }
}
