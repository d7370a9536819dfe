/*
 * Pairs a ship with a ShipState value. The constructor sets only the ship, so the state starts at
 * its default value.
 */
using System;
using Drasanex.Battleship.GamePlay.Ships;

namespace Drasanex.Battleship.GamePlay.StateMachine
{
    class BaseShipDecorator
    {
        public BaseShip Object;
        public ShipState Validity;

        public BaseShipDecorator(BaseShip baseShip)
        {
            Object = baseShip;
        }
    }
}
