using System;
using System.Linq;
using System.Collections.Generic;
using Drasanex.Battleship.GamePlay.Ships;
using static Drasanex.Battleship.UI.GamePlay.GamePlayHUD;

namespace Drasanex.Battleship.GamePlay
{
    /// <summary>
    /// Main class of the game logic that processes the shots of the players and tracks turns and the winner.
    /// </summary>
	public class GameInfo
    {
        /// <summary>
        /// Index 1 starts active here and in NewGame, so at least two players must exist before
        /// ActivePlayer is read.
        /// </summary>
        private readonly List<Player> players;
        /// <summary>
        /// Volatile so reads from other threads see the latest turn switch.
        /// </summary>
        private volatile int activeIndexPlayer = 1;
        private readonly Dictionary<BoardSide, Player> playerNamesMatching;
        private double countSwapBoards;

        /// <summary>
        /// namePlayers needs at least countPlayer entries. Each BoardSide must be unique, or the
        /// dictionary Add throws.
        /// </summary>
        public GameInfo(int countPlayer, List<BoardSide> namePlayers, int dimension, IUIGameBoard board)
            : this()
        {
            this.UIBoard = board;
            for (var i = 0; i < countPlayer; i++)
            {
                var player = new Player(dimension, namePlayers[i]);
                this.players.Add(player);
                this.playerNamesMatching.Add(namePlayers[i], player);
            }
        }

        public GameInfo()
        {
            this.Achievements = new Achievements();
            this.countSwapBoards = 0;
            
            this.players = new List<Player>();
            this.playerNamesMatching = new Dictionary<BoardSide, Player>();
        }

        public Achievements Achievements
        {
            get;
            private set;
        }

        public IUIGameBoard UIBoard
        {
            get;
            private set;
        }

		public Player ActivePlayer
		{
            get
            {
                return this.players[this.activeIndexPlayer];
            }
		}

        public Player this[BoardSide board]
        {
            get
            {
                return this.playerNamesMatching[board];
            }
        }

        public bool IsFinished
        {
            get;
            private set;
        }

        public Player Winner
        {
            get;
            private set;
        }

        /// <summary>
        /// Each board swap adds 0.5, rounded half up. Swaps 0, 1, 2, 3, 4 give turns 0, 1, 1, 2, 2,
        /// so one turn spans both players' moves.
        /// </summary>
        public int Turn
        {
            get
            {
                return (int)(
                    countSwapBoards + 0.5);
            }
        }

        /// <summary>
        /// Previous player turn stops.
        /// New player turn begins.
        /// </summary>
        /// <param name="nextBoard">Board of the player whose turn begins.</param>
        public void SetActivePlayer(BoardSide nextBoard)
        {
            // Counted even if no player has nextBoard. In that case the active player stays
            // unchanged.
            countSwapBoards += 0.5;

            for (var i = 0; i < this.players.Count; ++i )
            {
                if (this.players[i].TypeBoard == nextBoard)
                {
                    this.activeIndexPlayer = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Player made shot and know if miss, hit, killed.
        /// </summary>
        public AttackInfo MakeShot(CellPoint selectedCell)
        {
            return MakeMultiShot(new List<CellPoint> {selectedCell}).First().Key;
        }

        /// <summary>
        /// Player made shot and know if miss, hit, killed.
        /// </summary>
        public Dictionary<AttackInfo, CellPoint> MakeMultiShot(List<CellPoint> selectedCells)
        {
            var attackInfos = this.ActivePlayer.MakeMultiShot(selectedCells);

            // Sinks are recorded before the game can be marked finished, so the final sinking is
            // included in the achievements.
            CheckSink(attackInfos, this.ActivePlayer.TypeBoard);
            CheckFinishGame(attackInfos, this.ActivePlayer);

            return attackInfos;
        }

        public Dictionary<AttackInfo, CellPoint> MakeFriendlyShot(List<CellPoint> selectedCells)
        {
            // Fires from the non-active player's side and assumes exactly two players.
            var player = this.players[(this.activeIndexPlayer + 1) % 2];
            var attackInfos = player.MakeMultiShot(selectedCells);

            this.CheckSink(attackInfos, player.TypeBoard);
            this.CheckFinishGame(attackInfos, player);

            return attackInfos;
        }

        private void CheckSink(Dictionary<AttackInfo, CellPoint> attackInfos, BoardSide board)
        {
            foreach (var info in attackInfos)
            {
                // TypesCount stands for "no ship" and decoys do not count as sunk, so only real
                // ships that are no longer alive reach the achievements.
                if (info.Key.Ship.Type != ShipType.TypesCount &&
                    info.Key.Ship.Type != ShipType.Decoy && 
                    !info.Key.Ship.Alive)
                {
                    this.Achievements.ShipSunk(board, info.Key.Ship, this.Turn);
                }
            }
        }

        /// <summary>
        /// Marks the game as finished when a hit leaves the player in a lose state.
        /// </summary>
        public void CheckFinishGame(IEnumerable<KeyValuePair<AttackInfo, CellPoint>> attackInfos, Player player)
        {
            foreach (var info in attackInfos)
            {
                // Only a hit can end the game. The first one that leaves the player in a lose
                // state decides, and the winner is the other player, the one that did not lose.
                if (info.Key.Result == AttackResult.Hit && player.GetLoseState())
                {
                    this.IsFinished = true;
                    this.Winner =this.players[(this.players.IndexOf(player) + 1) % this.players.Count];
                    return;
                }
            }
        }

        public void NewGame()
        {
            this.IsFinished = false;
            this.Winner = null;
            this.activeIndexPlayer = 1;
            this.countSwapBoards = 0;

            foreach (var player in this.players)
            {
                player.NewGame();
            }
        }
    }
}
