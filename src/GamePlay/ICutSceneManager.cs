/*
 * Declares the cutscene contract. CheckPlayingAnimation takes an int animation index, and the Show
 * methods cover hits, misses, classic and salvo shots, mine moves and hits, and superweapon shots
 * and hits; each of them returns an int. Two read-only properties expose an int count and a
 * showing flag.
 */
#region Using Directives.


using Drasanex.Battleship.GamePlay.Ships;
using Drasanex.Battleship.GamePlay.SuperWeapons;

#endregion // Using Directives.

namespace Drasanex.Battleship.GamePlay
{
	#region ICutSceneManager.

	public interface ICutSceneManager
	{
		int UnusedIndexesAnimation { get; }

		bool IsShow { get; }

		bool CheckPlayingAnimation(int indexAnimation);
		int ShowHitOnShip(ShipType shipType, BaseShip ship);
		int ShowMiss(SuperWeapon weaponType);
		int ShowClassicGameModeShot();
		int ShowSalvoGameModeShot(int amountShots);
		int ShowMineMove();
		int ShowMineHit();
		int ShowSuperWeaponShot(SuperWeapon weaponType);
		int ShowSuperWeaponHitOnShip(SuperWeapon weaponType, ShipType shipType, BaseShip ship);
		int ShowProtectedHitOnShip(ShipType shipType);
		int ShowHitOnHiddenShip();

		int ShowSalvoMiss(int count);
	}

	#endregion // ICutSceneManager.

}
