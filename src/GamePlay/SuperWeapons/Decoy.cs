/*
 * A super weapon with no target cells whose MaxCharge is int.MaxValue, which RefreshWeaponButton
 * displays as a charge of 0 of 0.
 */
using System.Collections.Generic;

namespace Drasanex.Battleship.GamePlay.SuperWeapons
{
    public class Decoy : SuperWeaponBase
    {
        public Decoy() : base(new List<CellPoint>())
        {
        }

        public override SuperWeapon Type
        {
            get { return SuperWeapon.Decoy; }
        }

        public override int MaxCharge
        {
            get { return int.MaxValue; }
        }
    }
}
