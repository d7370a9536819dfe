/*
 * Runs the end-of-match battle report movie. Init sends the match summary and the first unlocked
 * reward to the movie, redraws pegs and ships on both boards, and then starts a win or loss
 * cutscene with sound. The board movie references arrive through
 * OnRegisterBattleReportSWFCallback, which stores them in the boards array that the board setup
 * methods read by BoardSide index. A loss creates a weather-dependent ambient sound object held in
 * a static field, and the menu button handler destroys that object before loading the main menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Drasanex.Battleship.GamePlay;
using Drasanex.Battleship.GamePlay.PlayingBoard;
using Drasanex.Battleship.GamePlay.Ships;
using Drasanex.Battleship.GamePlay.SuperWeapons;
using Scaleform;
using Scaleform.GFx;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Drasanex.Battleship.UI.GamePlay
{
    public class EndGameMovie : GFxMovie
    {
        public enum PegType
        {
            Hit,
            Miss
        }

        /// <summary>
        /// Snapshot of the finished match, passed in through the constructor. UnlockWeapons must
        /// not be null, because AddReward reads its Count without a check.
        /// </summary>
        public struct MatchResults
        {
            public bool IsPlayerWinner;
            public List<SuperWeapon> UnlockWeapons;
            public bool IsNewRank;
            /// <summary>
            /// Ships sunk in this match only, sent as the second SetMatchResults argument; the
            /// running total comes from player preferences instead.
            /// </summary>
            public int SunkingShipInGame;
            public IReadOnlyBoard PlayerBoard;
            public IReadOnlyBoard AIBoard;
            public string PlayerName;
        }

        /// <summary>
        /// Static so the static CreateAmbientSound can set it and OnMenuButtonClick can destroy it.
        /// After a win nothing assigns it here.
        /// </summary>
        private static GameObject endGameSound;
        /// <summary>
        /// One slot per BoardSide name, indexed by (int)side. OnRegisterBattleReportSWFCallback
        /// fills indexes 0 and 1 directly, which matches Left and Right only while they keep those
        /// enum values.
        /// </summary>
        private Value[] boards = new Value[Enum.GetNames(typeof(GamePlayHUD.BoardSide)).Length];
        private EndGameMovie.MatchResults matchResults;

        public EndGameMovie(SFManager sfmgr, SFMovieCreationParams creationParams, GFxCamera gfxCamera,
            MatchResults newMatchResults) : base(sfmgr, creationParams, gfxCamera)
        {
            this.matchResults = newMatchResults;
        }

        /// <summary>
        /// Order: summary first, then reward, then board contents, then the cutscene. The board
        /// steps read the boards array, so the movie's register callback must have supplied the
        /// board values before this runs.
        /// </summary>
        protected override void Init()
        {
            // Like the other checks in this class, this only logs and does not return, so the
            // calls below still run.
            if (this.MovieIsDestroyed)
            {
                Logger.Error("Movie is destroyed!");
            }

            this.SetMatchResults();
            this.AddReward();

            this.SetupPositionsBoard();


            this.PlayCutscene(matchResults.IsPlayerWinner);
        }

        /// <summary>
        /// A win plays the Win background prefab once. A loss picks cutscenes and ambient sounds
        /// from the current weather and also builds the looping ambient sound object.
        /// </summary>
        private void PlayCutscene(bool win)
        {
            if (this.MovieIsDestroyed)
            {
                Logger.Error("Movie is destroyed!");
            }

            if (!win)
            {
                List<AmbientSound> randomSounds;
                List<CutsceneInfo> cutsceneInfos;
                string ambientClip;

                GetAmbientClip(out cutsceneInfos, out randomSounds, out ambientClip);

                AudioManager.PlaySound(MenusBackgroundFileNames.Lose_Game1_1);

                CreateAmbientSound(ambientClip, randomSounds);

                SceneManager.Instance.Play(cutsceneInfos, true);
            }
            else
            {
                AudioManager.PlaySound(MenusBackgroundFileNames.Win_Game1_3);


                SceneManager.Instance.PlayBackground(SceneManager.Instance.ListOfPrefabs.Win, true, WrapMode.Once);
            }
        }

        /// <summary>
        /// Maps the current weather to an ambient loop, extra random sounds and two lose cutscenes.
        /// Nothing and Sunny share one branch. Rain adds no random sounds, so its controller gets
        /// an empty list. A weather value outside these cases throws ArgumentOutOfRangeException,
        /// and no sound or cutscene is started.
        /// </summary>
        private static void GetAmbientClip(out List<CutsceneInfo> cutsceneInfos, out List<AmbientSound> randomSounds,
            out string ambientClip)
        {
            randomSounds = new List<AmbientSound>();
            cutsceneInfos = new List<CutsceneInfo>();
            ambientClip = string.Empty;

            var folderName = "Sounds/";

            switch (SceneManager.Instance.CurrentWeather)
            {
                case Weather.WeatherTypes.Cloudy:
                    ambientClip = "Sea_Ambience_Loop1_2";
                    randomSounds.Add(new AmbientSound(
                        (AudioClip) Resources.Load(folderName + "Seagulls1_2"), 3, 5));
                    cutsceneInfos.Add(SceneManager.Instance.ListOfPrefabs.CloudyLose1);
                    cutsceneInfos.Add(SceneManager.Instance.ListOfPrefabs.CloudyLose2);
                    break;
                case Weather.WeatherTypes.Foggy:
                    ambientClip = "Fog_Ambience_Loop1_2";
                    randomSounds.Add(new AmbientSound(
                        (AudioClip) Resources.Load(folderName + "Fog_Ambience_Bouy1_2"), 4, 10));
                    randomSounds.Add(
                        new AmbientSound((AudioClip) Resources.Load(folderName + "Fog_Ambience_Horn1_2"), 6,
                            15));
                    cutsceneInfos.Add(SceneManager.Instance.ListOfPrefabs.FoggyLose1);
                    cutsceneInfos.Add(SceneManager.Instance.ListOfPrefabs.FoggyLose2);
                    break;
                case Weather.WeatherTypes.Rain:
                    ambientClip = "Rain_Ambience_Loop1_2";
                    cutsceneInfos.Add(SceneManager.Instance.ListOfPrefabs.RainLose1);
                    cutsceneInfos.Add(SceneManager.Instance.ListOfPrefabs.RainLose2);
                    break;
                case Weather.WeatherTypes.Storm:
                    ambientClip = "Storm_Ambience_Loop1_2";
                    randomSounds.Add(
                        new AmbientSound(
                            (AudioClip) Resources.Load(folderName + "Extra_Storm_Ambience_Lightning2_1"), 3, 4));
                    randomSounds.Add(
                        new AmbientSound(
                            (AudioClip) Resources.Load(folderName + "Extra_Storm_Ambience_Lightning2_1"), 5, 6));
                    cutsceneInfos.Add(SceneManager.Instance.ListOfPrefabs.StormLose1);
                    cutsceneInfos.Add(SceneManager.Instance.ListOfPrefabs.StormLose2);
                    break;
                case Weather.WeatherTypes.Nothing:
                case Weather.WeatherTypes.Sunny:
                    ambientClip = "Sea_Ambience_Loop1_2";
                    randomSounds.Add(new AmbientSound((AudioClip) Resources.Load(folderName + "Seagulls1_2"), 4, 4));
                    randomSounds.Add(
                        new AmbientSound((AudioClip) Resources.Load(folderName + "Ship_Horn1_2"), 3, 5));
                    cutsceneInfos.Add(SceneManager.Instance.ListOfPrefabs.SunnyLose1);
                    cutsceneInfos.Add(SceneManager.Instance.ListOfPrefabs.SunnyLose2);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // The folder prefix is added once here, so each case stores a bare name. For example,
            // Rain becomes "Sounds/Rain_Ambience_Loop1_2", the resource path that
            // CreateAmbientSound loads.
            ambientClip = folderName + ambientClip;
        }

        private static void CreateAmbientSound(string ambientClip, IEnumerable<AmbientSound> randomSounds)
        {
            // Builds a fresh scene object at the origin. The AudioSource is added before the
            // AmbientSoundController so the controller has one on the same object.
            endGameSound = new GameObject("AmbientSound");
            endGameSound.transform.position = Vector3.zero;
            endGameSound.transform.rotation = Quaternion.identity;
            endGameSound.AddComponent<AudioSource>();

            var soundController = endGameSound.AddComponent<AmbientSoundController>();
            // Copies the global mute state as it is when the object is created.
            soundController.SetOwnMute(AudioManager.Mute);
            soundController.AmbientSounds = new List<AmbientSound>();
            soundController.AmbientClip = (AudioClip) Resources.Load(ambientClip);
            soundController.AmbientSounds.AddRange(randomSounds);
        }

        /// <summary>
        /// Sends AddPeg to one board movie with column, then row, then a type code. The column
        /// comes first even though callers build the CellPoint from row and column.
        /// </summary>
        private void AddPegToBoard(Value board, CellPoint position, PegType type)
        {
            if (this.MovieIsDestroyed)
            {
                Logger.Error("Movie is destroyed!");
            }

            const string functionName = "AddPeg";
            Value[] args = new Value[3];
            args[0] = new Value((double) position.Column, this.MovieID);
            args[1] = new Value((double) position.Row, this.MovieID);
            // Hit is sent as 0 and Miss as 1, the codes the movie's AddPeg receives.
            args[2] = new Value((double) (type == PegType.Hit ? 0 : 1), this.MovieID);
            Value ret = new Value();

            board.Invoke(functionName, args, out ret);
        }

        /// <summary>
        /// Sends AddShip with the ship type's enum name as a string, the column, the row, and true
        /// for a horizontal ship.
        /// </summary>
        private void AddShipToBoard(Value board, ShipType kind, CellPoint position,
            ShipOrientation orientation)
        {
            if (this.MovieIsDestroyed)
            {
                Logger.Error("Movie is destroyed!");
            }

            const string functionName = "AddShip";
            Value[] args = new Value[4];
            args[0] = new Value(kind.ToString(), this.MovieID);
            args[1] = new Value((double) position.Column, this.MovieID);
            args[2] = new Value((double) position.Row, this.MovieID);
            args[3] = new Value(orientation == ShipOrientation.Horizontal, this.MovieID);
            Value ret = new Value();

            board.Invoke(functionName, args, out ret);
        }

        /// <summary>
        /// The player's board is drawn on the left and the AI's on the right. Pegs for both boards
        /// go first, then ships.
        /// </summary>
        private void SetupPositionsBoard()
        {
            if (this.MovieIsDestroyed)
            {
                Logger.Error("Movie is destroyed!");
            }

            SetupPegsOnBoard(matchResults.PlayerBoard, GamePlayHUD.BoardSide.Left);
            SetupPegsOnBoard(matchResults.AIBoard, GamePlayHUD.BoardSide.Right);

            SetupShipsOnBoard(matchResults.PlayerBoard, GamePlayHUD.BoardSide.Left);
            SetupShipsOnBoard(matchResults.AIBoard, GamePlayHUD.BoardSide.Right);
        }

        private void SetupShipsOnBoard(Drasanex.Battleship.GamePlay.PlayingBoard.IReadOnlyBoard board,
            GamePlayHUD.BoardSide side)
        {
            if (this.MovieIsDestroyed)
            {
                Logger.Error("Movie is destroyed!");
            }

            // Looks up the board movie stored by the register callback for this side.
            Value boardMovie = this.boards[(int) side];
            foreach (var ship in board.Ships)
            {
                // Decoys are never drawn on the report.
                if (ship.Type == ShipType.Decoy)
                {
                    continue;
                }

                // The cast to BaseShip is needed for Position and Orientation. A ship of any other
                // implementation would throw InvalidCastException here.
                this.AddShipToBoard(boardMovie, ship.Type, ((BaseShip) ship).Position, ((BaseShip) ship).Orientation);
            }
        }


        /// <summary>
        ///     Set the Match Results and Corresponding Score
        /// </summary>
        private void SetMatchResults()
        {
            if (this.MovieIsDestroyed)
            {
                Logger.Error("Movie is destroyed!");
            }

            const string functionName = "SetMatchResults";
            Value[] args = new Value[6];
            args[0] = new Value(this.matchResults.IsPlayerWinner, this.MovieID);
            args[1] = new Value((double) this.matchResults.SunkingShipInGame, this.MovieID);
            // This is a lifetime count read from the "ShipsDestroyed" preference, not the count
            // for this match.
            args[2] = new Value((double) PlayerPreferences.GetInt("ShipsDestroyed"), this.MovieID);
            args[3] = new Value(this.matchResults.PlayerName, this.MovieID);
            // Only on a new rank is the player's current rank sent. Otherwise the SubLieutenant
            // value is sent, whatever the player's real rank is. Numbers cross to the movie as
            // doubles.
            args[4] = new Value((double) (matchResults.IsNewRank
                ? (int) Achievements.GetPlayerRank()
                : (int) Rank.SubLieutenant),
                this.MovieID);
            args[5] = new Value((double) Achievements.GetShipToNextRank(), this.MovieID);
            Value ret = new Value();

            this.movie.Invoke(functionName, args, out ret);
        }


        /// <summary>
        /// Shows only the first unlocked weapon, as a decal name and a display name. An empty list
        /// returns before any call is made to the movie.
        /// </summary>
        private void AddReward()
        {
            if (this.MovieIsDestroyed)
            {
                Logger.Error("Movie is destroyed!");
            }

            if (this.matchResults.UnlockWeapons.Count <= 0)
            {
                return;
            }

            const string functionName = "AddReward";
            Value[] args = new Value[2];
            args[0] = new Value(GetWeaponDecalName(matchResults.UnlockWeapons.First()), this.MovieID);
            args[1] = new Value(GetWeaponName(matchResults.UnlockWeapons.First()), this.MovieID);
            Value ret = new Value();

            this.movie.Invoke(functionName, args, out ret);
        }

        private void SetupPegsOnBoard(Drasanex.Battleship.GamePlay.PlayingBoard.IReadOnlyBoard board, GamePlayHUD.BoardSide side)
        {
            if (this.MovieIsDestroyed)
            {
                Logger.Error("Movie is destroyed!");
            }

            Value boardMovie = this.boards[(int) side];
            // Scans every cell, rows in the outer loop and columns in the inner one. Only Hit and
            // Miss cells produce pegs, and every other state is skipped. For example, a board with
            // 3 hits and 5 misses makes 8 AddPeg calls.
            for (int r = 0; r < board.CountRows; r++)
            {
                for (int c = 0; c < board.CountColumns; c++)
                {
                    if (board[r, c] == CellState.Hit)
                    {
                        AddPegToBoard(boardMovie, new CellPoint(r, c), PegType.Hit);
                    }
                    else if (board[r, c] == CellState.Miss)
                    {
                        AddPegToBoard(boardMovie, new CellPoint(r, c), PegType.Miss);
                    }
                }
            }
        }

        /// <summary>
        /// Called from the movie with references to its two board clips. They are stored before the
        /// base registration runs, so they are in place for the board setup.
        /// </summary>
        public void OnRegisterBattleReportSWFCallback(Value movieRef, Value leftBoard, Value rightBoard)
        {
            if (this.MovieIsDestroyed)
            {
                Logger.Error("Movie is destroyed!");
            }

            this.boards[0] = leftBoard;
            this.boards[1] = rightBoard;
            this.OnRegisterSWFCallback(movieRef);
        }

        /// <summary>
        /// Stops the loss ambience by destroying its object, then leaves for the main menu.
        /// </summary>
        public void OnMenuButtonClick()
        {
            if (this.MovieIsDestroyed)
            {
                Logger.Error("Movie is destroyed!");
            }

            Object.Destroy(endGameSound);
            LevelLoader.Instance.Load(GameLevels.MainMenu);
        }
    }
}
