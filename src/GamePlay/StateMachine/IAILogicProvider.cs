/*
 * Declares what AI turn logic needs from the game: firing at cells, showing fake targets on a
 * board side, and reading a board or its alive-ship count.
 */
using System.Collections;
using System.Collections.Generic;
using Drasanex.Battleship.GamePlay.Ships;
using Drasanex.Battleship.GamePlay.SuperWeapons;
using Drasanex.Battleship.UI.GamePlay;

namespace Drasanex.Battleship.GamePlay.StateMachine {
    public interface IAILogicProvider {
        /// <summary>
        /// Shot and ShowAIFakeTargets return an IEnumerator for the caller to step through, for
        /// example as a coroutine.
        /// </summary>
        IEnumerator Shot(Dictionary<AttackInfo, CellPoint> pointToResult, IEnumerable<CellPoint> targets);
        IEnumerator ShowAIFakeTargets(IEnumerable<CellPoint> cells, GamePlayHUD.BoardSide board);
        PlayingBoard.IReadOnlyBoard GetBoard(GamePlayHUD.BoardSide board);
        int GetNumbersAliveShip(GamePlayHUD.BoardSide boardSide);
    }
}
