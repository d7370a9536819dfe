using System.Collections.Generic;
using System.Linq;
using Drasanex.Battleship.GamePlay.PlayingBoard;
using Drasanex.Battleship.GamePlay.Ships;
using Drasanex.Battleship.UI.GamePlay;

namespace Drasanex.Battleship.GamePlay
{
    /// <summary>
    /// One side of the match: its board and fleet. Shots are made at this player's own board.
    /// </summary>
    public class Player
    {
        private readonly int dimension;

        public Player(int dimension, GamePlayHUD.BoardSide boardSide)
        {
            this.dimension = dimension;
            TypeBoard = boardSide;
            NewGame();
        }

        public GamePlayHUD.BoardSide TypeBoard { get; private set; }
        public Board Board { get; private set; }

        public IEnumerable<IShip> Ships
        {
            get { return Board.Ships; }
        }

        /// <summary>
        /// A decoy starts to mimic one of the real ships of its length already on the board.
        /// </summary>
        public void AddShip(BaseShip ship)
        {
            var decoy = ship as DecoyShip;
            if (decoy != null)
            {
                var models = Ships.OfType<BaseShip>().Where(s => !(s is DecoyShip) && s.Length == decoy.Length).ToList();
                if (models.Count > 0)
                {
                    decoy.MimicryShip = models[UnityEngine.Random.Range(0, models.Count)];
                }
            }
            Board.AddShip(ship);
        }

        /// <summary>
        /// Fires at each cell in turn. Each shot gives its own result first: Miss on open sea,
        /// Hit or ProtectedHit on a ship, InvalidShot off the board or on a cell already shot.
        /// A sunk decoy adds DecoyClose for each of its cells; a hit on a ship that a hidden decoy
        /// mimics reveals the decoy with DecoyOpen.
        /// </summary>
        public Dictionary<AttackInfo, CellPoint> MakeMultiShot(List<CellPoint> cells)
        {
            var results = new Dictionary<AttackInfo, CellPoint>();
            foreach (var cell in cells)
            {
                Shot(cell, results);
            }
            return results;
        }

        /// <summary>
        /// True when every ship but the decoys is sunk.
        /// </summary>
        public bool GetLoseState()
        {
            return Ships.All(ship => !ship.Alive || ship is DecoyShip);
        }

        public void NewGame()
        {
            Board = new Board(dimension, dimension);
        }

        private void Shot(CellPoint cell, Dictionary<AttackInfo, CellPoint> results)
        {
            if (!Board.BoundsChecking(cell) || Board[cell] != CellState.Clear)
            {
                results.Add(new AttackInfo(NoShip.Instance, AttackResult.InvalidShot), cell);
                return;
            }

            var ship = Board.GetShip(cell);
            if (ship == null)
            {
                Board[cell] = CellState.Miss;
                results.Add(new AttackInfo(NoShip.Instance, AttackResult.Miss), cell);
                return;
            }

            var result = ship.Attack();
            results.Add(new AttackInfo(ship, result), cell);
            if (result != AttackResult.Hit)
            {
                return;
            }
            Board[cell] = CellState.Hit;

            var decoy = ship as DecoyShip;
            if (decoy != null && !decoy.Alive)
            {
                decoy.Reveal();
                foreach (var decoyCell in decoy.GetCells())
                {
                    results.Add(new AttackInfo(decoy, AttackResult.DecoyClose), decoyCell);
                }
            }

            foreach (var hiddenDecoy in Ships.OfType<DecoyShip>().Where(d => d.Hidden && d.MimicryShip == ship))
            {
                hiddenDecoy.Reveal();
                results.Add(new AttackInfo(hiddenDecoy, AttackResult.DecoyOpen), hiddenDecoy.Position);
            }
        }
    }
}
