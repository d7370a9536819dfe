/*
 * Exposes one operation that shows or hides the gameplay HUD.
 */
using Drasanex.Battleship.GamePlay.Ships;

namespace Drasanex.Battleship.GamePlay
{
	public interface IGameHudManagement
	{
		void SetVisible(bool visibility);
	}
}
