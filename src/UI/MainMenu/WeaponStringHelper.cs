/*
 * Builds the multi-line text shown for a superweapon from five static tables keyed by SuperWeapon.
 * GetFullDescription is the only public entry point. It joins the name, a dashed rule, the
 * description, an unlock or award note and a charge-time note. Achievements.IsWeaponUnlocked picks
 * which note appears, and any {0} in that note is filled from Achievements.GetNecesserySink. Each
 * getter falls back to an empty string when a weapon has no entry, so a missing key never throws.
 */
using System.Collections.Generic;

using Drasanex.Battleship.GamePlay;
using Drasanex.Battleship.GamePlay.SuperWeapons;

namespace Drasanex.Battleship.UI.MainMenu
{
	public class WeaponStringHelper
	{
		/// <summary>
		/// All five tables share the same fourteen keys; SimpleShot is displayed as SHELL.
		/// </summary>
		private static Dictionary<SuperWeapon, string> names = new Dictionary<SuperWeapon, string>
		{
			{SuperWeapon.FragBomb, "FRAG BOMB"},
			{SuperWeapon.SkySword, "SKY SWORD"},
			{SuperWeapon.Supernova, "SUPERNOVA"},
			{SuperWeapon.SeaMine, "SEA MINE"},
			{SuperWeapon.Reinforcement, "REINFORCEMENT"},
			{SuperWeapon.WhiteStar, "WHITE STAR"},
			{SuperWeapon.CherryBomb, "CHERRY BOMB"},
			{SuperWeapon.Decoy, "DECOY"},
			{SuperWeapon.Shield, "SHIELD"},
			{SuperWeapon.ChainGun, "CHAIN GUN"},
			{SuperWeapon.EmpShell, "EMP SHELL"},
			{SuperWeapon.AirStrike, "AIR STRIKE"},
			{SuperWeapon.Torpedo, "TORPEDO"},
			{SuperWeapon.SimpleShot, "SHELL"}
		};

		private static Dictionary<SuperWeapon, string> descriptions = new Dictionary<SuperWeapon, string>
		{
			{SuperWeapon.FragBomb, "Air-burst fragmentation bomb, targeting 5 sea-squares"},
			{SuperWeapon.SkySword, "Orbiting energy weapon that obliterates 13 sea-squares\n\n Single use weapon"},
			{SuperWeapon.Supernova, "Air-dropped device that kills any craft it hits instantly"},
			{SuperWeapon.SeaMine, "Explosive mine drifts 1 sea-square per turn until it hits a ship"},
			{SuperWeapon.Reinforcement, "An extra cruiser to bolster your fleet"},
			{SuperWeapon.WhiteStar, "Powerful fragmentation bomb, targeting 9 sea-squares"},
			{SuperWeapon.CherryBomb, "Enhanced fragmentation bomb, targeting 5 sea-squares"},
			{SuperWeapon.Decoy, "Electronic decoy gives false ship indication to enemy when hit; can be revealed by sinking the false ship, or hitting the real ship"},
			{SuperWeapon.Shield, "Force-field technology that deflects the first hit on each ship"},
			{SuperWeapon.ChainGun, "Helicopter gun-platform, cutting through 5 sea-squares"},
			{SuperWeapon.EmpShell, "Standard explosive shell, targeting a single sea-square - drains power from enemy superweapons on either a hit or miss"},
			{SuperWeapon.AirStrike, "A line of 3 spaced explosive hits dropped from a bomber"},
			{SuperWeapon.Torpedo, "Long-range torpedo continues in straight line until impact - risk of friendly fire!"},
			{SuperWeapon.SimpleShot, "Standard explosive shell, targeting a single sea-square"}
		};
		
		/// <summary>
		/// An empty entry means no unlock note at all, and {0} takes the sink count.
		/// </summary>
		private static Dictionary<SuperWeapon, string> lockedDescription = new Dictionary<SuperWeapon, string>
		{
			{SuperWeapon.FragBomb, string.Empty},
			{SuperWeapon.SkySword, "To unlock, sink all enemy ships in 10 turns or less"},
			{SuperWeapon.Supernova, "Sink {0} ships to unlock"},
			{SuperWeapon.SeaMine, "Sink {0} ships to unlock"},
			{SuperWeapon.Reinforcement, "To unlock, hit 5 enemy ships in a single salvo"},
			{SuperWeapon.WhiteStar, "Sink {0} ships to unlock"},
			{SuperWeapon.CherryBomb, "To unlock, sink 5 enemy ships without loss"},
			{SuperWeapon.Decoy, "Sink {0} ships to unlock"},
			{SuperWeapon.Shield, string.Empty},
			{SuperWeapon.ChainGun, string.Empty},
			{SuperWeapon.EmpShell, "Sink {0} ships to unlock"},
			{SuperWeapon.AirStrike, string.Empty},
			{SuperWeapon.Torpedo, "Sink {0} ships to unlock"},
			{SuperWeapon.SimpleShot, string.Empty}
		};
		
		/// <summary>
		/// Follows the same empty-entry and {0} rules as lockedDescription.
		/// </summary>
		private static Dictionary<SuperWeapon, string> unlockedDescription = new Dictionary<SuperWeapon, string>
		{
			{SuperWeapon.FragBomb, string.Empty},
			{SuperWeapon.SkySword, "Awarded for sinking all enemy ships in 10 turns"},
			{SuperWeapon.Supernova, "Awarded for sinking {0} enemy ships"},
			{SuperWeapon.SeaMine, "Awarded for sinking {0} enemy ships"},
			{SuperWeapon.Reinforcement, "Awarded for hitting 5 enemy ships with a single salvo"},
			{SuperWeapon.WhiteStar, "Awarded for sinking {0} enemy ships"},
			{SuperWeapon.CherryBomb, "Awarded for sinking 5 enemy ships without loss"},
			{SuperWeapon.Decoy, "Awarded for sinking {0} enemy ship"},
			{SuperWeapon.Shield, string.Empty},
			{SuperWeapon.ChainGun, string.Empty},
			{SuperWeapon.EmpShell, "Awarded for sinking {0} enemy ships"},
			{SuperWeapon.AirStrike, string.Empty},
			{SuperWeapon.Torpedo, "Awarded for sinking {0} enemy ships"},
			{SuperWeapon.SimpleShot, string.Empty}
		};

		/// <summary>
		/// Empty entries, such as those for Reinforcement, Decoy and Shield, suppress the charge
		/// line.
		/// </summary>
		private static Dictionary<SuperWeapon, string> chargeDescription = new Dictionary<SuperWeapon, string>
		{
			{SuperWeapon.FragBomb, "normal"},
			{SuperWeapon.SkySword, "normal"},
			{SuperWeapon.Supernova, "slow"},
			{SuperWeapon.SeaMine, "rapid"},
			{SuperWeapon.Reinforcement, string.Empty},
			{SuperWeapon.WhiteStar, "slow"},
			{SuperWeapon.CherryBomb, "normal"},
			{SuperWeapon.Decoy, string.Empty},
			{SuperWeapon.Shield, string.Empty},
			{SuperWeapon.ChainGun, "slow"},
			{SuperWeapon.EmpShell, "slow"},
			{SuperWeapon.AirStrike, "rapid"},
			{SuperWeapon.Torpedo, "slow"},
			{SuperWeapon.SimpleShot, "immediate"}
		};

		private static string GetName(SuperWeapon weapon)
		{
			string result;
			return names.TryGetValue(weapon, out result)
				? result 
				: string.Empty;
		}

		private static string GetDescription(SuperWeapon weapon)
		{
			string desc;
			return descriptions.TryGetValue(weapon, out desc)
				? desc
				: string.Empty;
		}

		/// <summary>
		/// The sink count is passed for every entry. Entries without {0}, such as SkySword's,
		/// ignore it and yield two newlines plus their fixed sentence.
		/// </summary>
		private static string GetUnlockText(SuperWeapon weapon)
		{
			string desc;
			return lockedDescription.TryGetValue(weapon, out desc) && !string.IsNullOrEmpty(desc) 
				? "\n\n" + string.Format(desc, Achievements.GetNecesserySink(weapon)) 
				: string.Empty;
		}

		/// <summary>
		/// Decoy's entry becomes two newlines plus "Awarded for sinking N enemy ship", with N from
		/// GetNecesserySink.
		/// </summary>
		private static string GetOpenText(SuperWeapon weapon)
		{
			string desc;
			return unlockedDescription.TryGetValue(weapon, out desc) && !string.IsNullOrEmpty(desc) 
				? "\n\n" + string.Format(desc, Achievements.GetNecesserySink(weapon)) 
				: string.Empty;
		}

        /// <summary>
        /// Exactly one note is picked, so a weapon never shows both its condition and its award.
        /// </summary>
        private static string GetUnlockOpenText(SuperWeapon weapon)
        {
			return Achievements.IsWeaponUnlocked(weapon) 
				? GetOpenText(weapon) 
				: GetUnlockText(weapon);
        }

		/// <summary>
		/// Supernova yields two newlines then "Charge time: slow"; Reinforcement yields an empty
		/// string.
		/// </summary>
		private static string GetChargeText(SuperWeapon weapon)
		{
			string desc;
			return chargeDescription.TryGetValue(weapon, out desc) && !string.IsNullOrEmpty(desc) 
				? "\n\nCharge time: " + desc 
				: string.Empty;
		}
		
		/// <summary>
		/// Each part after the rule carries its own leading newlines, so empty parts leave no blank
		/// lines. SimpleShot gives SHELL, the rule, its sentence, a blank line and "Charge time:
		/// immediate".
		/// </summary>
		public static string GetFullDescription(SuperWeapon weapon)
		{
			return string.Format("{0}\n------------------------------------------\n{1}{2}{3}", 
				GetName(weapon), 
				GetDescription(weapon),
				GetUnlockOpenText(weapon),
				GetChargeText(weapon));
		}
	}
}
