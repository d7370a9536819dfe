// Stand-in for Scaleform's Unity integration: the camera that owns the movie manager and the
// parameters a movie is created from. It advances the text player once per frame.
using System.Collections;
using UnityEngine;

namespace Scaleform
{
    /// <summary>
    /// What a movie is created from: here only its file name, e.g. "UI/GamePlay.gfx".
    /// </summary>
    public class SFMovieCreationParams
    {
        public SFMovieCreationParams(string movieName)
        {
            MovieName = movieName;
        }

        public string MovieName { get; private set; }
    }

    /// <summary>
    /// Creates the manager in Start. A subclass starts CallPluginAtEndOfFrames by name, and that
    /// coroutine advances the player at the end of every frame.
    /// </summary>
    public class SFCamera : MonoBehaviour
    {
        /// <summary>
        /// Static, so the manager of the newest camera is the one every movie registers with.
        /// </summary>
        public static SFManager SFMgr;

        public void Start()
        {
            SFMgr = new SFManager();
        }

        public virtual void OnDestroy()
        {
        }

        protected virtual void OnApplicationQuit()
        {
        }

        public virtual void OnGUI()
        {
        }

        public SFMovieCreationParams CreateMovieCreationParams(string swfName)
        {
            return new SFMovieCreationParams(swfName);
        }

        protected IEnumerator CallPluginAtEndOfFrames()
        {
            while (true)
            {
                yield return new WaitForEndOfFrame();

                if (SFMgr != null)
                {
                    SFMgr.Advance();
                }
            }
        }
    }
}
