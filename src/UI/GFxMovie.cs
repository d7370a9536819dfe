/*
 * Base for the game's Scaleform movies. It maps SuperWeapon values to decal names and display
 * names, and it tracks each movie's input state and running animations. A movie's ActionScript
 * root arrives after construction, through OnRegisterSWFCallback, which stores it and only then
 * calls the subclass's Init. SetVisible and SetInputHandling therefore depend on that callback
 * having run. Animation ids come from StoreAnimation, count as playing until OnAnimationFinished
 * removes them, and are checked with IsPlayingAnimation.
 */
using System;
using System.Collections.Generic;
using Scaleform;
using Scaleform.GFx;
using Drasanex.Battleship.GamePlay.SuperWeapons;

namespace Drasanex.Battleship.UI
{
    public abstract class GFxMovie : Movie
    {
        /// <summary>
        /// Returns the decal for the weapon from database.
        /// The decal is used for blowing explosion effects on the board
        /// </summary>
        /// <returns>The weapon decal name.</returns>
        /// <param name="weapon">Weapon.</param>
        protected static String GetWeaponDecalName(SuperWeapon weapon)
        {
            // A weapon without a case below keeps "none", including None itself, so several values
            // can share this name.
            String result = "none";

            switch (weapon)
            {
                case SuperWeapon.FragBomb:
                    result = "decal_frag";
                    break;
                case SuperWeapon.SkySword:
                    result = "decal_skysword";
                    break;
                case SuperWeapon.Supernova:
                    result = "decal_supernova";
                    break;
                case SuperWeapon.SeaMine:
                    result = "decal_mine";
                    break;
                case SuperWeapon.Reinforcement:
                    result = "decal_reinforcments";
                    break;
                case SuperWeapon.WhiteStar:
                    result = "decal_superclusterbomb";
                    break;
                case SuperWeapon.CherryBomb:
                    result = "decal_clusterbomb";
                    break;
                case SuperWeapon.Decoy:
                    result = "decal_decoy";
                    break;
                case SuperWeapon.Shield:
                    result = "decal_shield";
                    break;
                case SuperWeapon.ChainGun:
                    result = "decal_chaingun";
                    break;
                case SuperWeapon.EmpShell:
                    result = "decal_EMP";
                    break;
                case SuperWeapon.AirStrike:
                    result = "decal_airstrike";
                    break;
                case SuperWeapon.Torpedo:
                    result = "decal_torpedo";
                    break;
                case SuperWeapon.SimpleShot:
                    result = "decal_standardfire";
                    break;
            }
            
            return result;
        }

        /// <summary>
        /// Gets the name of the weapon. The name is used for human readability.
        /// </summary>
        /// <returns>The weapon name.</returns>
        /// <param name="weapon">Weapon.</param>
        public static String GetWeaponName(SuperWeapon weapon)
        {
            // Each case returns directly; a value that matches none of them falls through to the
            // exception below.
            switch (weapon)
            {
                case SuperWeapon.FragBomb:
                    return "Frag Bomb";
                case SuperWeapon.SkySword:
                    return "Sky Sword";
                case SuperWeapon.Supernova:
                    return "Supernova";
                case SuperWeapon.SeaMine:
                    return "Sea Mine";
                case SuperWeapon.Reinforcement:
                    return "Reinforcement";
                case SuperWeapon.WhiteStar:
                    return "White Star";
                case SuperWeapon.CherryBomb:
                    return "Cherry Bomb";
                case SuperWeapon.Decoy:
                    return "Decoy";
                case SuperWeapon.Shield:
                    return "Shield";
                case SuperWeapon.ChainGun:
                    return "Chain Gun";
                case SuperWeapon.EmpShell:
                    return "Emp Shell";
                case SuperWeapon.AirStrike:
                    return "Air Strike";
                case SuperWeapon.Torpedo:
                    return "Torpedo";
                case SuperWeapon.SimpleShot:
                    return "Simple Shot";
                case SuperWeapon.None:
                    return "None";
            }

            throw new ArgumentOutOfRangeException("weapon");
        }

        /// <summary>
        /// Gets the weapon by the decal name returned by GetWeaponDecalName()
        /// </summary>
        /// <returns>The weapon.</returns>
        /// <param name="decal">Decal.</param>
        public static SuperWeapon GetWeaponByDecalName(String decal)
        {
            // Scans every enum value in Enum.GetValues order and returns the first whose decal
            // name matches. Because all weapons without a case map to "none", looking up "none"
            // yields whichever of them comes first in that order. A decal that matches nothing
            // yields None.
            foreach (SuperWeapon weapon in Enum.GetValues(typeof(SuperWeapon)))
            {
                if (GetWeaponDecalName(weapon) == decal)
                {
                    return weapon;
                }
            }

            return SuperWeapon.None;
        }


        public GFxMovie(SFManager sfmgr, SFMovieCreationParams creationParams, GFxCamera gfxCamera)
            : base(sfmgr, creationParams)
        {
            this.gfxCamera = gfxCamera;

            // Must be on
            this.inputHandlingEnabled = true;

            sfmgr.ForceUpdateMousePosition(this);
        }

        public void SetVisible(bool visible)
        {
            // movie stays null until OnRegisterSWFCallback runs, so a call made before the SWF is
            // registered is logged and dropped.
            if (movie == null)
            {
                Logger.Log("Movie " + this.MovieName + "is not registered yet!");
                return;
            }

            movie.SetMember("visible", visible);
        }

        /// <summary>
        /// Sets whether the movie would receive input events.
        /// </summary>
        /// <param name="enabled">If set to <c>true</c> enabled.</param>
        public void SetInputHandling(bool enabled)
        {
            Logger.Assert(movie != null, "Movie is not registered yet!");
            // The stored flag is what AcceptMouseEvents reports, and the same value is sent to the
            // ActionScript side through OnInputEnableChanged as its one bool argument.
            inputHandlingEnabled = enabled;

            Value[] args = new Value[1];
            args[0] = new Value(inputHandlingEnabled, this.MovieID);

            Value retVal = new Value();

            movie.Invoke("OnInputEnableChanged", args, out retVal);
        }

        public static bool IsCheatModeEnabled()
        {
            // In the editor, cheats are on regardless of ApplicationSettings.
            if (UnityEngine.Application.isEditor)
            {
                return true;
            }

            return ApplicationSettings.CheatsModeEnabled;
        }

        public const int InvalidAnimationId = -1;
        protected GFxCamera gfxCamera;

        /// <summary>
        /// ActionScript root of the loaded SWF; it is null from construction until
        /// OnRegisterSWFCallback.
        /// </summary>
        protected Value movie;

        /// <summary>
        /// Called from OnRegisterSWFCallback after movie is set, so implementations can already
        /// call into the SWF.
        /// </summary>
        protected abstract void Init();

        public override bool AcceptMouseEvents()
        {
            // Mouse events reach this movie only while input handling is enabled; the constructor
            // turns it on.
            return inputHandlingEnabled;
        }

        public void OnRegisterSWFCallback(Value movieRef)
        {
            Logger.Trace("Movie '" + this.MovieName + "' is loaded!");
            movie = movieRef;
            Init();
        }


        #region Animations

        /// <summary>
        /// Used as a set of ids that are still playing; each key maps to itself.
        /// </summary>
        Dictionary<int, int> playingAnimations = new Dictionary<int, int>();

        protected int StoreAnimation()
        {
            // Ids count up from 0. When the counter would land on InvalidAnimationId it is stepped
            // past it, so -1 is never handed out. For example, a counter at -2 issues -2, becomes
            // -1 and is bumped to 0.
            int id = nextAnimationId++;
            
            if (nextAnimationId == InvalidAnimationId)
            {
                ++nextAnimationId;
            }

            playingAnimations[id] = id;
            
            return id;
        }

        public void OnAnimationFinished(int animationID)
        {
            // Removing an id that is not stored leaves the dictionary unchanged.
            playingAnimations.Remove(animationID);
        }

        public bool IsPlayingAnimation(int animationID)
        {
            // InvalidAnimationId is never stored, so it is answered false without a lookup.
            if (animationID != InvalidAnimationId)
            {
                return playingAnimations.ContainsKey(animationID);
            }
            return false;
        }


        #endregion

        /// <summary>
        /// Specifies whether GFx should send the mouse input events.
        /// </summary>
        bool inputHandlingEnabled;

        #region Animations

        /// <summary>
        /// Next id that StoreAnimation hands out; it starts at the default of 0.
        /// </summary>
        int nextAnimationId;

        #endregion
    }
}
