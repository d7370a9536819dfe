// Stand-in for Unity's UnityEngine: Resources.Load from a "Resources" folder beside the program, and
// TextAsset. The game runs on it here; it plays and renders nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal TextAsset(string name, string text)
        {
            this.name = name;
            this.text = text;
        }

        public string text { get; private set; }
    }

    public static class Resources
    {
        // One object per file, as Unity hands out the same asset each time.
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, null);
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            string root = Path.Combine(AppContext.BaseDirectory, "Resources");
            string directory = Path.GetDirectoryName(Path.Combine(root, path));
            string fileName = Path.GetFileName(path);
            if (!Directory.Exists(directory))
            {
                return null;
            }
            string[] files = Directory.GetFiles(directory);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                if (Path.GetFileNameWithoutExtension(file) != fileName)
                {
                    continue;
                }
                Object asset = LoadFile(file);
                if (asset && (systemTypeInstance == null || systemTypeInstance.IsInstanceOfType(asset)))
                {
                    return asset;
                }
            }
            return null;
        }

        static Object LoadFile(string file)
        {
            Object asset;
            if (loaded.TryGetValue(file, out asset) && asset)
            {
                return asset;
            }
            string name = Path.GetFileNameWithoutExtension(file);
            string extension = Path.GetExtension(file).ToLowerInvariant();
            // Only .txt files become a TextAsset and only .wav files an AudioClip in this stub,
            // and any other file gives null. Unity also imports other text files, such as .json,
            // .xml or .bytes, as TextAsset, and other audio formats, such as .mp3 or .ogg, as
            // AudioClip.
            if (extension == ".txt")
            {
                asset = new TextAsset(name, File.ReadAllText(file));
            }
            else if (extension == ".wav")
            {
                asset = new AudioClip(name, ReadWaveLength(file));
            }
            else
            {
                return null;
            }
            loaded[file] = asset;
            return asset;
        }

        // Seconds of sound in a RIFF/WAVE file: the data chunk's size over the fmt chunk's byte rate.
        static float ReadWaveLength(string file)
        {
            using (BinaryReader reader = new BinaryReader(File.OpenRead(file)))
            {
                Stream stream = reader.BaseStream;
                if (stream.Length < 12 || Encoding.ASCII.GetString(reader.ReadBytes(4)) != "RIFF")
                {
                    return 0f;
                }
                reader.ReadUInt32();
                if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "WAVE")
                {
                    return 0f;
                }
                uint byteRate = 0;
                while (stream.Position + 8 <= stream.Length)
                {
                    string id = Encoding.ASCII.GetString(reader.ReadBytes(4));
                    uint size = reader.ReadUInt32();
                    long next = stream.Position + size + (size & 1);
                    if (id == "fmt " && size >= 12)
                    {
                        reader.ReadUInt16();
                        reader.ReadUInt16();
                        reader.ReadUInt32();
                        byteRate = reader.ReadUInt32();
                    }
                    else if (id == "data")
                    {
                        return byteRate == 0 ? 0f : (float)((double)size / byteRate);
                    }
                    stream.Position = next;
                }
                return 0f;
            }
        }
    }
}
