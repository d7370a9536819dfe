using System.Collections.Generic;
using Drasanex.Battleship.GamePlay;
using Drasanex.Battleship.GamePlay.Ships;

namespace Drasanex.Battleship.AI
{
    /*
        Class for warehouse result of shot.
        Holds a dictionary of points and the result for each point.
    */
    public class ShotResult
    {
        public readonly Dictionary<CellPoint, AttackInfo> ResultOfPoints;

        public ShotResult()
        {
            ResultOfPoints = new Dictionary<CellPoint, AttackInfo>();
        }

        /// <summary>
        /// Returns this so calls can be chained. A duplicate cell throws ArgumentException.
        /// </summary>
        public ShotResult AddResultOfPoint(CellPoint cell, AttackInfo info)
        {
            ResultOfPoints.Add(cell, info);
            return this;
        }
    }
}
