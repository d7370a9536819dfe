// Stand-in for Scaleform's Unity integration: a movie. It holds the members set on it, so the
// game can read back what it or the player stored; everything it is told is printed by Value.
using System.Collections.Generic;

namespace Scaleform.GFx
{
    public class Movie
    {
        private static long lastMovieId;

        /// <summary>
        /// Plain values stored by full member path, e.g. "root.buttons.btnSounds.selected".
        /// </summary>
        internal readonly Dictionary<string, object> Members = new Dictionary<string, object>();

        public Movie(SFManager sfmgr, SFMovieCreationParams creationParams)
        {
            MovieName = creationParams.MovieName;
            MovieID = ++lastMovieId;
            Manager = sfmgr;
            sfmgr.AddMovie(this);
        }

        public string MovieName { get; private set; }

        public long MovieID { get; private set; }

        public bool MovieIsDestroyed { get; internal set; }

        internal SFManager Manager { get; private set; }

        public virtual bool AcceptMouseEvents()
        {
            return true;
        }

        public virtual void OnDestroy()
        {
        }

        /// <summary>
        /// There is no keyboard focus in text, so this does nothing.
        /// </summary>
        public void SetFocus(bool focus)
        {
        }
    }
}
