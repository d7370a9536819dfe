/*
 * TypesCount comes last and equals 7, the number of members before it.
 */
namespace Drasanex.Battleship.GamePlay.Ships
{
	public enum ShipType
	{
		Destroyer
		,Cruiser
		,Submarine
		,Battleship
		,AircraftCarrier

		,Decoy

    ,Reinforcement // Reinforcement cruiser

		,TypesCount
	}

}
