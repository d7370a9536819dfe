// Stand-in for Scaleform's Unity integration: the manager of the live movies and the text player.
// One frame later it makes the calls the movies' own ActionScript would make (registration,
// animation ends, close animation, the weapon screen's set-up, the popup's opening), and it turns
// typed lines into the calls a click on a movie would make.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Scaleform.GFx;
using UnityEngine;

namespace Scaleform
{
    public class SFManager
    {
        private const BindingFlags PublicInstance = BindingFlags.Public | BindingFlags.Instance;
        private const StringSplitOptions Words = StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries;

        /// <summary>
        /// Board functions whose last argument is an animation ID (-1 means none).
        /// </summary>
        private static readonly string[] AnimatedFunctions =
        {
            "SetBlackout", "AddPegMarker", "SetShipStatus", "ShowSingleAim", "ShowMineMigration"
        };

        private readonly List<Movie> movies = new List<Movie>();
        private readonly List<PendingCall> pending = new List<PendingCall>();

        /// <summary>
        /// A call to make at the first Advance in a frame later than the one it was scheduled in.
        /// </summary>
        private class PendingCall
        {
            public int Frame;
            public Movie Movie;
            public Action Call;
        }

        public void DestroyMovie(Movie movie)
        {
            if (movie != null)
            {
                movie.MovieIsDestroyed = true;
                movies.Remove(movie);
                pending.RemoveAll(call => call.Movie == movie);
            }
        }

        public void Destroy()
        {
            foreach (Movie movie in movies.ToArray())
            {
                DestroyMovie(movie);
            }
        }

        /// <summary>
        /// There is no mouse in text, so this does nothing.
        /// </summary>
        public void ForceUpdateMousePosition(Movie movie)
        {
        }

        public void Advance()
        {
            int frame = Time.frameCount;
            List<PendingCall> due = pending.FindAll(call => call.Frame < frame);
            pending.RemoveAll(call => call.Frame < frame);

            foreach (PendingCall call in due)
            {
                // An earlier call of this batch may have destroyed the movie.
                if (!call.Movie.MovieIsDestroyed)
                {
                    call.Call();
                }
            }
        }

        /// <summary>
        /// Hands a typed line to the movies: "Callback args..." or "set member.path value" (a bool, an int
        /// or a string).
        /// Returns whether some movie answered.
        /// </summary>
        public bool HandleInput(string line)
        {
            string text = (line ?? string.Empty).Trim();
            if (text.Length == 0)
            {
                return false;
            }

            string[] head = text.Split((char[])null, 2, Words);
            string rest = head.Length > 1 ? head[1] : string.Empty;
            Movie[] live = movies.ToArray();

            if (head[0] == "set")
            {
                Movie target = Array.FindLast(live, movie => movie.AcceptMouseEvents());
                string[] setting = rest.Split((char[])null, 2, Words);
                if (target != null && setting.Length == 2)
                {
                    target.Members[setting[0]] = ParseSetting(setting[1]);
                    return true;
                }
            }
            else
            {
                for (int i = live.Length - 1; i >= 0; i--)
                {
                    MethodInfo method = FindInputMethod(live[i], head[0]);
                    if (method != null && !live[i].AcceptMouseEvents())
                    {
                        Console.Out.WriteLine(live[i].MovieName + " ignores input: " + text);
                        return false;
                    }

                    if (method != null)
                    {
                        return CallFromInput(live[i], method, rest, text);
                    }
                }
            }

            Console.Out.WriteLine("no movie answers: " + text);
            return false;
        }

        internal void AddMovie(Movie movie)
        {
            movies.Add(movie);
            Schedule(movie, () => Register(movie));
        }

        /// <summary>
        /// Called by Value.Invoke after printing: schedules what the movie's script would answer.
        /// </summary>
        internal void OnInvoked(Movie movie, string name, Value[] args)
        {
            object first = args.Length > 0 && args[0] != null ? args[0].Plain : null;
            object last = args.Length > 0 && args[args.Length - 1] != null ? args[args.Length - 1].Plain : null;

            if (Array.IndexOf(AnimatedFunctions, name) >= 0 && last is int && (int)last != -1)
            {
                Schedule(movie, () => CallGame(movie, FindMethod(movie, "OnAnimationFinished", typeof(int)), last));
            }
            else if (name == "PlayAnimation" && "hide".Equals(first)
                && FindMethod(movie, "OnCloseAnimationComplete") != null)
            {
                Schedule(movie, () => CallGame(movie, FindMethod(movie, "OnCloseAnimationComplete")));
            }
            else if (name == "SetupChargeData")
            {
                Schedule(movie, () => CallGame(movie, FindMethod(movie, "OnAfterInitializeWeapon")));
            }
        }

        private void Schedule(Movie movie, Action call)
        {
            pending.Add(new PendingCall { Frame = Time.frameCount, Movie = movie, Call = call });
        }

        private void Register(Movie movie)
        {
            Value root = new Value(movie, "root");
            Value left = new Value(movie, "root.leftBoard");
            Value right = new Value(movie, "root.rightBoard");
            Type v = typeof(Value);

            MethodInfo method = FindMethod(movie, "OnRegisterGamePlaySWFCallback", v, v, v)
                ?? FindMethod(movie, "OnRegisterBattleReportSWFCallback", v, v, v);
            if (method != null)
            {
                CallGame(movie, method, root, left, right);
            }
            else
            {
                CallGame(movie, FindMethod(movie, "OnRegisterSWFCallback", v), root);
            }

            if (FindMethod(movie, "OnPopupOpen") != null)
            {
                Schedule(movie, () => CallGame(movie, FindMethod(movie, "OnPopupOpen")));
            }
        }

        private static MethodInfo FindMethod(Movie movie, string name, params Type[] parameterTypes)
        {
            return movie.GetType().GetMethod(name, PublicInstance, null, parameterTypes, null);
        }

        /// <summary>
        /// Calls a game method; what it throws is logged, so the frame loop goes on.
        /// </summary>
        private static void CallGame(Movie movie, MethodInfo method, params object[] args)
        {
            try
            {
                method?.Invoke(movie, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        /// <summary>
        /// The public instance method of that name, leaving out those of object and Movie (overrides too).
        /// </summary>
        private static MethodInfo FindInputMethod(Movie movie, string name)
        {
            return Array.Find(movie.GetType().GetMethods(PublicInstance),
                m => m.Name == name && !m.IsSpecialName
                    && m.GetBaseDefinition().DeclaringType != typeof(object)
                    && m.GetBaseDefinition().DeclaringType != typeof(Movie));
        }

        /// <summary>
        /// The typed words are the arguments, the last parameter taking the rest of the line (a string
        /// one takes nothing there as an empty string).
        /// </summary>
        private static bool CallFromInput(Movie movie, MethodInfo method, string rest, string text)
        {
            ParameterInfo[] parameters = method.GetParameters();
            string[] words = rest.Split((char[])null, Math.Max(parameters.Length, 1), Words);
            object[] args = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                bool emptyString = i == parameters.Length - 1 && parameters[i].ParameterType == typeof(string);
                args[i] = i < words.Length ? ReadWord(words[i], parameters[i].ParameterType) : emptyString ? string.Empty : null;
                if (args[i] == null)
                {
                    Debug.LogError(movie.MovieName + " cannot take these arguments: " + text);
                    return false;
                }
            }

            CallGame(movie, method, args);
            return true;
        }

        /// <summary>
        /// A typed word as the parameter type wants it, or null if it cannot be read as one.
        /// </summary>
        private static object ReadWord(string word, Type type)
        {
            int number;
            if (type == typeof(string))
            {
                return word;
            }

            if (type.IsEnum)
            {
                return Array.IndexOf(Enum.GetNames(type), word) >= 0 ? Enum.Parse(type, word) : null;
            }

            if (type == typeof(bool))
            {
                return word == "true" ? true : word == "false" ? false : (object)null;
            }

            return type == typeof(int) && int.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out number)
                ? number : (object)null;
        }

        private static object ParseSetting(string word)
        {
            return ReadWord(word, typeof(bool)) ?? ReadWord(word, typeof(int)) ?? word;
        }
    }
}
