/*
 * Enumerates the weapon kinds an ISuperWeapon reports through its Type, ending with SimpleShot and
 * None.
 */
namespace Drasanex.Battleship.GamePlay.SuperWeapons {
    public enum SuperWeapon {
        FragBomb,
        SkySword,
        Supernova,
        SeaMine,
        Reinforcement,
        WhiteStar,
        CherryBomb,
        Decoy,
        Shield,
        ChainGun,
        EmpShell,
        AirStrike,
        Torpedo,
        SimpleShot,
        None
    }
}
