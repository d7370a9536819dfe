/*
 * Describes a super weapon's mask, availability, type and the cells it hits around a target.
 */
using System.Collections.Generic;

namespace Drasanex.Battleship.GamePlay.SuperWeapons {
    /// <summary>
    /// GetAttackArea receives this callback to test cells.
    /// </summary>
    public delegate bool BoundsChecker(CellPoint point);

    public interface ISuperWeapon {
        List<CellPoint> AttackAreaMask { get; }
        bool Available { get; }
        SuperWeapon Type { get; }
        List<CellPoint> GetAttackArea(CellPoint target, BoundsChecker checker);
    }
}
