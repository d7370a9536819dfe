/*
 * Extends the AI provider with super weapons: listing the AI's weapons and weapon-aware overloads
 * for shooting and fake targets.
 */
using System.Collections;
using System.Collections.Generic;
using Drasanex.Battleship.GamePlay.Ships;
using Drasanex.Battleship.GamePlay.SuperWeapons;
using Drasanex.Battleship.UI.GamePlay;

namespace Drasanex.Battleship.GamePlay.StateMachine {
    public interface IAISupeWeaponLogicProvider : IAILogicProvider {
        IEnumerable<ISuperWeapon> GetAIWeapons();
        /// <summary>
        /// This overload aims one weapon at a single cell instead of a set of cells.
        /// </summary>
        IEnumerator Shot(Dictionary<AttackInfo, CellPoint> pointToResult, ISuperWeapon weapon, CellPoint target);
        IEnumerator ShowAIFakeTargets(IEnumerable<CellPoint> cells, GamePlayHUD.BoardSide board, ISuperWeapon weapon);
    }
}
