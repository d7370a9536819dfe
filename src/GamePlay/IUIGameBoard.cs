/*
 * Declares the board view that gameplay drives. It can place a ship with a kind, cell, orientation
 * and state on a given BoardSide, clear a side, and toggle deploy mode. It also flags deploy
 * validity, reports a match result, shows or hides AI ships, and returns the board dimension and
 * the chosen game mode.
 */
namespace Drasanex.Battleship.GamePlay
{
	using global::System.Collections.Generic;
	using Drasanex.Battleship.GamePlay.Ships;
	using Drasanex.Battleship.GamePlay.StateMachine;
	using static Drasanex.Battleship.UI.GamePlay.EndGameMovie;
	using Drasanex.Battleship.UI.GamePlay;
	public interface IUIGameBoard
	{
		void SetShip(ShipType kind, CellPoint position, ShipOrientation orientation, ShipState state, GamePlayHUD.BoardSide board);
		void SetDeployShipsMode(bool enabled);
		CellPoint GetDimenstion();
		void ClearBoard(GamePlayHUD.BoardSide board);
		void SetDeployValidity(bool isValid);
		void GameFinish(MatchResults matchResult);
		void VisibilityAIShips(bool visibility);
		GFxCamera.GameMode GetChoiceGameMode();
	}
}
