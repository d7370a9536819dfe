// Stand-in for Unity's UnityEngine: PlayerPrefs, kept in a plain text file so that a profile survives
// a restart. The game runs on it here; it plays and renders nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // Int or string values by key; the file holds a "key <tab> i|s <tab> value" line each, escaped.
        static Dictionary<string, object> values;
        static string filePath;

        // The stand-in's own setting: the file of the profile.
        public static string FilePath
        {
            get
            {
                return filePath ?? Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Battleship", "PlayerPrefs.txt");
            }
            set
            {
                filePath = value;
                values = null;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static string GetString(string key)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is string ? (string)value : "";
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? "");
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Write();
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    foreach (string line in File.Exists(FilePath) ? File.ReadAllLines(FilePath) : new string[0])
                    {
                        string[] fields = line.Split('\t');
                        values[Uri.UnescapeDataString(fields[0])] = fields[1] == "i"
                            ? (object)int.Parse(fields[2], CultureInfo.InvariantCulture)
                            : Uri.UnescapeDataString(fields[2]);
                    }
                }
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            Write();
        }

        static void Write()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllLines(FilePath, Values.Select(pair => Uri.EscapeDataString(pair.Key) + "\t" + (pair.Value is int
                ? "i\t" + ((int)pair.Value).ToString(CultureInfo.InvariantCulture)
                : "s\t" + Uri.EscapeDataString((string)pair.Value))));
        }
    }
}
