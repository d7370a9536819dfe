// Stand-in for Unity's UnityEngine: vectors, Random, Mathf, Screen, Debug, attributes and enums.
// The game runs on it here; it plays and renders nothing.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public static Vector3 zero
        {
            get { return new Vector3(); }
        }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public static Quaternion identity
        {
            get { return new Quaternion { w = 1f }; }
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        // max is excluded; an empty range gives min.
        public static int Range(int min, int max)
        {
            return min >= max ? min : generator.Next(min, max);
        }

        // max is included.
        public static float Range(float min, float max)
        {
            double t = generator.Next() / (double)(int.MaxValue - 1);
            return (float)(min + (max - min) * t);
        }

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }
    }

    public static class Mathf
    {
        public static float Min(float a, float b)
        {
            return a < b ? a : b;
        }

        public static float Max(float a, float b)
        {
            return a > b ? a : b;
        }

        public static float Lerp(float a, float b, float t)
        {
            t = t < 0f ? 0f : (t > 1f ? 1f : t);
            return a + (b - a) * t;
        }
    }

    public static class Screen
    {
        public static bool fullScreen { get; set; }
    }

    // One line per call to Console.Error.
    public static class Debug
    {
        /// <summary>
        /// Log and LogError write no stack trace, unlike Unity's console, which records one with
        /// each message.
        /// </summary>
        public static void Log(object message)
        {
            Console.Error.WriteLine(Text(message));
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + Text(message));
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine(exception == null ? "Exception: Null" : exception.ToString());
        }

        static string Text(object message)
        {
            string text = message == null ? "Null" : message.ToString();
            return text.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ');
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeFieldAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponentAttribute : Attribute
    {
        /// <summary>
        /// The required type is ignored and AddComponent adds nothing for it, whereas Unity adds
        /// the required component.
        /// </summary>
        public RequireComponentAttribute(Type requiredComponent)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    public enum WrapMode
    {
        Once = 1,
        Loop = 2
    }
}
