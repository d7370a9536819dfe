/*
 * Unknown is -1, so the two real orientations keep values 0 and 1.
 */
namespace Drasanex.Battleship.GamePlay.Ships
{
	public enum ShipOrientation
	{
		Unknown = -1
		,Vertical = 0
		,Horizontal = 1
	}
}
