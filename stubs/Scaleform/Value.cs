// Stand-in for Scaleform's Unity integration: a value in a movie. It is either a plain value
// (bool, int, double, string or undefined) or a reference to an object at a member path such
// as "root.leftBoard". Calls on a reference are printed as one line each.
using System;
using System.Globalization;

namespace Scaleform.GFx
{
    public class Value
    {
        private object plain;
        private Movie owner;
        private string path;

        public Value()
        {
        }

        public Value(bool value)
            : this(value, 0)
        {
        }

        public Value(int value)
            : this(value, 0)
        {
        }

        public Value(string value)
            : this(value, 0)
        {
        }

        public Value(bool value, long movieId)
        {
            plain = value;
            MovieId = movieId;
        }

        public Value(int value, long movieId)
        {
            plain = value;
            MovieId = movieId;
        }

        public Value(double value, long movieId)
        {
            plain = value;
            MovieId = movieId;
        }

        public Value(string value, long movieId)
        {
            plain = value;
            MovieId = movieId;
        }

        /// <summary>
        /// A reference to the object at the given member path of a movie.
        /// </summary>
        internal Value(Movie movie, string memberPath)
        {
            owner = movie;
            path = memberPath;
            MovieId = movie.MovieID;
        }

        public long MovieId { get; private set; }

        /// <summary>
        /// The plain value: null (undefined), bool, int, double or string.
        /// </summary>
        internal object Plain
        {
            get { return plain; }
        }

        private bool IsLiveObject
        {
            get { return owner != null && !owner.MovieIsDestroyed; }
        }

        public Value GetMember(string name)
        {
            if (!IsLiveObject)
            {
                return new Value();
            }

            string memberPath = path + "." + name;
            object stored;
            if (owner.Members.TryGetValue(memberPath, out stored))
            {
                Value result = new Value();
                result.plain = stored;
                result.MovieId = owner.MovieID;
                return result;
            }

            return new Value(owner, memberPath);
        }

        public void SetMember(string name, bool value)
        {
            Store(name, value);
        }

        public void SetMember(string name, string value)
        {
            Store(name, value);
        }

        public bool GetBool()
        {
            return plain is bool && (bool)plain;
        }

        public bool Invoke(string name, Value[] args, out Value result)
        {
            result = new Value();
            if (!IsLiveObject)
            {
                return false;
            }

            args = args ?? new Value[0];
            string[] texts = new string[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                texts[i] = args[i] == null ? "undefined" : args[i].ToString();
            }

            Console.Out.WriteLine(owner.MovieName + " " + path + "." + name + "(" + string.Join(", ", texts) + ")");
            owner.Manager.OnInvoked(owner, name, args);
            return true;
        }

        /// <summary>
        /// The value as the printed lines show it; a reference shows its member path.
        /// </summary>
        public override string ToString()
        {
            return owner != null ? path : Format(plain);
        }

        internal static string Format(object value)
        {
            if (value == null)
            {
                return "undefined";
            }

            if (value is bool)
            {
                return (bool)value ? "true" : "false";
            }

            string text = value as string;
            if (text != null)
            {
                text = text.Replace("\\", "\\\\").Replace("\"", "\\\"");
                return "\"" + text.Replace("\n", "\\n").Replace("\r", "\\r") + "\"";
            }

            // Shortest round-trip form, so a whole double prints without decimals: 3.0 gives "3".
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private void Store(string name, object value)
        {
            if (!IsLiveObject)
            {
                return;
            }

            owner.Members[path + "." + name] = value;
            Console.Out.WriteLine(owner.MovieName + " " + path + "." + name + " = " + Format(value));
        }
    }
}
