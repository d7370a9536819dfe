/*
 * Runs the super-weapon selection screen. It passes the movie a charge table for every weapon, a
 * description of the weapon under inspection, which weapons are locked, and the weapons saved in
 * the three player slots. The movie calls back when a weapon is inspected or dropped into a slot,
 * and slot choices persist under preference keys SuperWeapon1 to SuperWeapon3, each holding the
 * enum value. Init sends the charge data and the default description, while locked and selected
 * weapons go out only once the movie reports OnAfterInitializeWeapon. Two debug buttons, made
 * visible when cheat mode is enabled, can show every weapon enabled or set the deploy state's
 * flag.
 */
using System;
using Drasanex.Battleship.GamePlay;
using Drasanex.Battleship.GamePlay.StateMachine.Deploy;
using Drasanex.Battleship.GamePlay.SuperWeapons;
using Scaleform.GFx;
using UnityEngine;

namespace Drasanex.Battleship.UI.MainMenu
{
	public class ChooseWeaponScreen : BaseScreen
	{
		public const string ScreenName = "ChooseWeaponScreen";
		private const string SwfFileName = "UI/WeaponSelectionScreen.gfx";
		/// <summary>
		/// Number of weapon slots; SetupSelectedWeapons sends one argument per slot.
		/// </summary>
		private const int UserWeaponsCount = 3;
	    /// <summary>
	    /// SetupDisabledWeapons casts each integer from 0 up to, but not including, this count to
	    /// SuperWeapon.
	    /// </summary>
	    private const int SuperWeaponsCount = 13;

        public ChooseWeaponScreen(Scaleform.SFManager sfmgr, GFxCamera gfxCamera)
			: base(sfmgr, gfxCamera.CreateMovieCreationParams(ChooseWeaponScreen.SwfFileName), gfxCamera)
		{
            // Starts the looping hangar background as soon as the screen is constructed.
            SceneManager.Instance.PlayBackground(SceneManager.Instance.ListOfPrefabs.HangarBackground, false, WrapMode.Loop);
        }
		
		protected override void Init()
		{
		    this.SetupChargeData();
		    this.SetWeaponDescription(SuperWeapon.SimpleShot);
		    this.EnableCheats();
		}
		
        public void EnableCheats()
        {
            if (IsCheatModeEnabled())
            {
                Value debugBtn = this.movie.GetMember("btnDebug");
                Value debugBtn1 = this.movie.GetMember("btnDebug1");
                debugBtn.SetMember("visible", true);
                debugBtn1.SetMember("visible", true);
            }
        }

		private string ChargeDataCreator()
		{
            string data = string.Empty;
			Array weapons = Enum.GetValues(typeof(SuperWeapon));
			foreach (var w in weapons)
			{
                if ((SuperWeapon)w != SuperWeapon.None)
                {
                    // Each entry is a decal name, a colon and a charge count. The count comes from
                    // the Type of a freshly created weapon instance rather than directly from w.
                    data += GetWeaponDecalName((SuperWeapon)w) + ":" + GetChargeCount(SuperWeaponBase.CreateInstance((SuperWeapon)w).Type) + "|";
                }
			}

			// Removes the trailing separator; for example, entries A:2| and B:0| become A:2|B:0.
			// With no weapons other than None, the result is empty.
			return data.TrimEnd(new char[] { '|' });
		}
		
		private int GetChargeCount(SuperWeapon weapon)
		{
			switch (weapon)
			{
			    case SuperWeapon.FragBomb: return 2;
                case SuperWeapon.SkySword: return 2;
			    case SuperWeapon.Supernova: return 3;
			    case SuperWeapon.SeaMine: return 1;
                case SuperWeapon.Reinforcement: return 0;
                case SuperWeapon.WhiteStar: return 4;
			    case SuperWeapon.CherryBomb: return 3;
			    case SuperWeapon.Decoy: return 0;
			    case SuperWeapon.Shield: return 0;
			    case SuperWeapon.ChainGun: return 3;
			    case SuperWeapon.EmpShell: return 5;
			    case SuperWeapon.AirStrike: return 2;
			    case SuperWeapon.Torpedo: return 4;
			    case SuperWeapon.SimpleShot: return 0;
			    default: return 0;
			}
		}
		
        private void SetupChargeData()
		{
			Value[] args = new Value[1];
			args[0] = new Value(this.ChargeDataCreator(), movie.MovieId);
			
			Value result = new Value();
			movie.Invoke("SetupChargeData", args, out result);
        }
		
		private void SetupSelectedWeapons()
		{
			Value[] args = new Value[UserWeaponsCount];
			
			for (var i = 0; i < UserWeaponsCount; ++i)
			{
			    SuperWeapon magazine = (SuperWeapon) PlayerPreferences.GetInt("SuperWeapon" + (i + 1));
				string decalName = GetWeaponDecalName(magazine);
                if (!Achievements.IsWeaponUnlocked(magazine))
                {
                    // A locked weapon's slot is sent as an empty decal name, so the movie gets no
                    // weapon for it.
                    decalName = String.Empty;
                }
				args[i] = new Value(decalName, movie.MovieId);
			}
			
			Value result = new Value();
			movie.Invoke("SetSelectedWeapons", args, out result);
		}
		
		private void SetupDisabledWeapons(bool hack=false)
		{
			Value[] args = new Value[2];
			Value result = new Value();

            for (var i = 0; i < SuperWeaponsCount; ++i)
			{
                args[0] = new Value(GetWeaponDecalName((SuperWeapon)i), this.movie.MovieId);
                // The second argument is the disabled flag. With hack set, every weapon is sent as
                // enabled; otherwise a weapon is disabled exactly when it is not unlocked.
                args[1] = new Value(hack ? false : !Achievements.IsWeaponUnlocked((SuperWeapon)i), this.movie.MovieId);
				
				movie.Invoke("SetDisableWeapon", args, out result);
			}
		}
		
		private void SetWeaponDescription(SuperWeapon weapon)
		{
			Value[] args = new Value[1];
		    args[0] = new Value(WeaponStringHelper.GetFullDescription(weapon), this.movie.MovieId);

            Value result = new Value();
            movie.Invoke("SetWeaponDescription", args, out result);
		}

		public void OnWeaponButtonClick(string decalName)
		{
            SuperWeapon weapon = GetWeaponByDecalName(decalName);
			this.SetWeaponDescription(weapon);
		}

		public void OnAfterInitializeWeapon()
		{
			SetupDisabledWeapons();
			SetupSelectedWeapons();
		}

		public void OnBackButtonClick()
		{
			AudioManager.PlaySound(UIActionFileNames.Button_Press1_1);
			
			GotoScreen(MainScreen.ScreenName);
		}

		public void OnPlayButtonClick()
		{
			AudioManager.PlaySound(UIActionFileNames.Button_Press1_1);
			
		    gfxCamera.StartNewGame(GFxCamera.GameMode.SuperWeapons);
		}

		public void OnWeaponChanged(int slotNumber, string decalName)
		{
            SuperWeapon weapon = GetWeaponByDecalName(decalName);
			if (weapon != SuperWeapon.None)
			{
			    // Slot numbers from the movie are zero-based, so slot 0 is stored as SuperWeapon1,
			    // the key that SetupSelectedWeapons reads.
			    PlayerPreferences.SetInt("SuperWeapon" + (slotNumber + 1), (int)weapon);
			}
			else
			{
				// An unknown decal name maps to None and leaves the saved slot unchanged.
				Logger.Log("cant find such such SuperWeapon by decal name " + decalName, LoggerActor.SuperWeapons);
			}
		}

		public void OnDebugButtonClick(bool hack)
		{
			AudioManager.PlaySound(UIActionFileNames.Button_Press1_1);
			
			SetupDisabledWeapons(hack);
		}

        public void OnDebug1ButtonClick(bool hack)
        {
            AudioManager.PlaySound(UIActionFileNames.Button_Press1_1);
            DeployGameState.UsePlayerWeaponForAi = hack;
        }
	}
}
