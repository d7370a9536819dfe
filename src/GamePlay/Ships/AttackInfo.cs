namespace Drasanex.Battleship.GamePlay.Ships
{
    /// <summary>
    /// The result of a shot on one cell. Equality is by reference: one shot can give several equal
    /// results, and each is a key of its own.
    /// </summary>
    public class AttackInfo
    {
        public AttackInfo(IShip ship, AttackResult result)
        {
            Ship = ship;
            Result = result;
        }

        public IShip Ship { get; private set; }
        public AttackResult Result { get; private set; }
    }
}
