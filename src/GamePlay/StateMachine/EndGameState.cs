/*
 * Ends a match. Start reports the winner, turn count and sunk AI ships to the achievements
 * tracker, then sends a MatchResults summary to the UI board. DoWork keeps yielding while newGame
 * is false.
 */
using System;
using System.Collections;
using System.Linq;
using Drasanex.Battleship.Common;
using Drasanex.Battleship.GamePlay.PlayingBoard;
using Drasanex.Battleship.GamePlay.Ships;
using Drasanex.Battleship.GamePlay.SuperWeapons;
using static Drasanex.Battleship.UI.GamePlay.EndGameMovie;
using static Drasanex.Battleship.UI.GamePlay.GamePlayHUD;
using UnityEngine;

namespace Drasanex.Battleship.GamePlay.StateMachine
{
    public class EndGameState : IGameState
    {
        private readonly IResourcesProvider provider;
        private volatile bool newGame;
        
        public EndGameState(IResourcesProvider provider)
        {
            this.provider = provider;
            newGame = false;
        }

        public IGameState NextGameState { get; private set; }

        public IEnumerator DoWork()
        {
            while (!newGame)
            {                
                yield return 0;
            }
        }

        public void Start()
        {
            // Runs before the results object reads Achievements.NewRank and UnlockedWeapons.
            provider.GameInfo.Achievements.OnMatchOver(
                provider.GameInfo.Winner.TypeBoard,
                provider.GameInfo.Turn,
                GetSinkedAIShip());
            // The left board is the player's, so the player won when the winner's board side is
            // Left.
            MatchResults results = new MatchResults
            {
                IsPlayerWinner = (provider.GameInfo.Winner.TypeBoard == BoardSide.Left),
                IsNewRank = provider.GameInfo.Achievements.NewRank,
                UnlockWeapons = provider.GameInfo.Achievements.UnlockedWeapons.ToList(),
                PlayerBoard = provider.GameInfo[BoardSide.Left].Board,
                AIBoard = provider.GameInfo[BoardSide.Right].Board,
                SunkingShipInGame = GetSinkedAIShip(),
                PlayerName =
                    Achievements.GetPlayerRankName() + " "
                    + PlayerPreferences.GetString("PlayerName")
            };
            provider.UIBoard.GameFinish(results);
        }

        public void Cleanup()
        {
        }

        /// <summary>
        /// Counts AI ships that are no longer alive, excluding the Decoy. For example, three sunk
        /// warships plus a sunk Decoy gives 3.
        /// </summary>
        private int GetSinkedAIShip()
        {
            return
                provider.GameInfo[BoardSide.Right].Ships.Sum(
                    ship => ship.Alive || ship.Type == ShipType.Decoy ? 0 : 1);
        }
    }
}
