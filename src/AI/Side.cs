/*
 * Lists four directions, valued 0 to 3 in declaration order.
 */
namespace Drasanex.Battleship.AI
{
	public enum Side
	{
		Left,
		Up,
		Right,
		Down
	}
}
