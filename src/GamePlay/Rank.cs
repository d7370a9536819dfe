/*
 * Ten ranks in ascending order, from SubLieutenant (0) to value 9.
 */
namespace Drasanex.Battleship.GamePlay
{
	public enum Rank
	{
		SubLieutenant = 0,
		Lieutenant,
		LieutenantCommander,
		Commander,
		Captain,
		Commodore,
		RearAdmiral,
		ViceAdmiral,
		Admiral,
		AdmiralOfTheFlee
	}
}
