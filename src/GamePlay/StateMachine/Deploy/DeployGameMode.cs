/*
 * Manages ship placement on one side of the board during deployment. Each ship is wrapped in a
 * decorator that carries its own validity mark, the ships are scattered at random, and the result
 * is drawn through the UI board interface. The constructors run InitShip, then SetRandomParametrs,
 * then Init, which clears the UI board and pushes every ship's position, orientation and validity.
 * Moves, tap rotations and Redeploy all end by recomputing overlaps with NoteIntersection and
 * redrawing with SetShipsParametrs. The combined result is exposed through Validity. Two lock
 * objects separately guard ship lookup and the relocate-check-redraw step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Drasanex.Battleship.Common;
using Drasanex.Battleship.GamePlay.Ships;
using Drasanex.Battleship.GamePlay.PlayingBoard;
using Drasanex.Battleship.GamePlay.StateMachine.ClassicGame;
using Drasanex.Battleship.GamePlay.StateMachine.SalvoGame;
using Drasanex.Battleship.GamePlay.SuperWeapons;
using Drasanex.Battleship.UI.GamePlay;
using static Drasanex.Battleship.UI.GamePlay.GamePlayHUD;

namespace Drasanex.Battleship.GamePlay.StateMachine.Deploy
{
    public class DeployGameMode
    {
        #region field
        /// <summary>
        /// Seed source shared by all instances: each SetRandomParametrs call builds its own Random
        /// from GlobalRnd.Next(), so successive boards draw successive seeds instead of reusing one
        /// time-based seed.
        /// </summary>
        private static readonly Random GlobalRnd = new Random(DateTime.Now.Millisecond);
        readonly object uiLocker = new object();
        readonly object shipCollectionLocker = new object();
        private readonly IUIGameBoard uiGameHud;
        private readonly bool isPlayerMode;
        /// <summary>
        /// Starts true and is recomputed only by Redeploy and ShipChangeLocation; the constructors
        /// rely on the random placement, which only picks cells the scratch Board accepts.
        /// </summary>
        private volatile bool isValid = true;
        /// <summary>
        /// Keeps the order of the input ships, which is also the order in which they are placed at
        /// random and drawn; SearchShip returns the first entry of a type, so with duplicate types
        /// only the first can be moved.
        /// </summary>
        private List<BaseShipDecorator> ships;
        #endregion field

        #region public
        public readonly BoardSide Board;
        /// <summary>
        /// Lazily yields the live ship objects, so callers always see current positions and
        /// orientations.
        /// </summary>
        public IEnumerable<BaseShip> Ships
        {
            get
            {
                foreach (BaseShipDecorator shipDecorator in ships)
                {
                    yield return shipDecorator.Object;
                }
            }
        }

        public bool Validity
        {
            get { return isValid; }
        }

        /// <summary>
        /// InitShip must come first because both following calls iterate the decorator list; Init
        /// draws only after random placement has set real positions.
        /// </summary>
        public DeployGameMode(IUIGameBoard uiGameHud, BoardSide board, IEnumerable<BaseShip> ships,
                              bool isPlayerMode)
        {
            this.uiGameHud = uiGameHud;
            this.Board = board;
            this.isPlayerMode = isPlayerMode;
            InitShip(ships);
            SetRandomParametrs();
            Init(isPlayerMode);
        }

        /// <summary>
        /// Same as the other constructor, using the standard fleet from GetStandartShips.
        /// </summary>
        public DeployGameMode(IUIGameBoard uiGameHud, BoardSide board, bool isPlayerMode)
        {
            this.uiGameHud = uiGameHud;
            this.Board = board;
            this.isPlayerMode = isPlayerMode;
            InitShip(GetStandartShips());
            SetRandomParametrs();
            Init(isPlayerMode);
        }
        #endregion public

        #region private

        /// <summary>
        /// isDraggingMode receives isPlayerMode, so only the player's board switches the HUD into
        /// ship-dragging mode.
        /// </summary>
        private void Init(bool isDraggingMode)
        {
            this.uiGameHud.ClearBoard(Board);
            SetShipsParametrs();
            if (isDraggingMode)
            {
                SetDraggingShipsMode();
            }
        }

        /// <summary>
        /// Every call returns new ship objects, so two boards never share ships; all start at cell
        /// (0,0) horizontal, and SetRandomParametrs overwrites both values before anything is
        /// drawn.
        /// </summary>
        public static IEnumerable<BaseShip> GetStandartShips()
        {
            List<BaseShip> ships = new List<BaseShip>();
            ships.Add(new Destroyer(new CellPoint(0, 0), ShipOrientation.Horizontal));
            ships.Add(new Cruiser(new CellPoint(0, 0), ShipOrientation.Horizontal));
            ships.Add(new SubmarineX3(new CellPoint(0, 0), ShipOrientation.Horizontal));
            ships.Add(new Ships.Battleship(new CellPoint(0, 0), ShipOrientation.Horizontal));
            ships.Add(new AircraftCarrier(new CellPoint(0, 0), ShipOrientation.Horizontal));
            return ships;
        }

        private void InitShip(IEnumerable<BaseShip> ships)
        {
            this.ships = new List<BaseShipDecorator>();
            foreach (BaseShip ship in ships)
            {
                this.ships.Add(new BaseShipDecorator(ship));
            }
        }

        private void SetDraggingShipsMode()
        {
            uiGameHud.SetDeployShipsMode(true);
        }

        /// <summary>
        /// Places every ship at random again, recomputes the validity flags and redraws.
        /// </summary>
        public void Redeploy()
        {
            // NoteIntersection then resets the Invalid marks left by earlier manual moves before
            // the redraw.
            SetRandomParametrs();
            isValid = NoteIntersection();
            SetShipsParametrs();
        }

        /// <summary>
        /// Moves a ship of the given type and keeps its orientation; an unknown type is ignored.
        /// The lock covers only the lookup, and the relocation takes uiLocker.
        /// </summary>
        public void ShipChangePosition(ShipType kind, CellPoint position)
        {
            BaseShipDecorator ship;
            lock (shipCollectionLocker)
            {
                if (!SearchShip(kind, out ship))
                    return;
            }
            ShipChangeLocation(ship, position, ship.Object.Orientation);
        }

        /// <summary>
        /// Tapping a cell rotates every ship that covers it, so overlapping ships sharing that cell
        /// all rotate; a tap on empty water does nothing.
        /// </summary>
        public void ShipMaybeChangePosition(CellPoint point)
        {
            foreach (BaseShip ship in Ships)
            {
                foreach (CellPoint cell in ship.GetCells())
                {
                    if (cell == point)
                    {
                        ShipChangeOrientration(ship.Type, point);
                    }
                }
            }
        }

        private void ShipChangeOrientration(ShipType kind, CellPoint point)
        {
            BaseShipDecorator ship;
            lock (shipCollectionLocker)
            {
                if (!SearchShip(kind, out ship))
                    return;
            }
            ShipOrientation newOrientation = GetOposingOrientation(ship.Object.Orientation);
            AudioManager.PlaySound(BoardActionFileNames.Rotate_Ship1_1);
            ShipChangeLocation(ship, GetNewPositionForOrientation(ship, point, newOrientation), newOrientation);
        }

        /// <summary>
        /// Unknown and any value outside the two axes come back unchanged.
        /// </summary>
        private static ShipOrientation GetOposingOrientation(ShipOrientation orientation)
        {
            switch (orientation)
            {
                case ShipOrientation.Unknown:
                    return ShipOrientation.Unknown;
                case ShipOrientation.Vertical:
                    return ShipOrientation.Horizontal;
                case ShipOrientation.Horizontal:
                    return ShipOrientation.Vertical;
                default:
                    return orientation;
            }
        }

        /// <summary>
        /// Finds the tapped cell's index along the ship, switches the orientation on the ship
        /// itself, and tries four anchors in order, keeping the first whose cells all lie inside
        /// the board. Example with length 4 at (2,3) horizontal, tap at (2,5) giving index 2, and
        /// assuming vertical multipliers row 1, column 0: the candidates are (0,5), then (1,5),
        /// then the old anchor (2,3), then (-1,3).
        /// </summary>
        private CellPoint GetNewPositionForOrientation(BaseShipDecorator shipDecorator, CellPoint rotationPoint, ShipOrientation orientation)
        {
            var ship = shipDecorator.Object;
            CellPoint oldPoint = ship.Position;
            int index = 0;
            foreach (CellPoint cell in ship.GetCells())
            {
                if (cell == rotationPoint)
                    break;
                index++;
            }
            ship.Orientation = orientation;
            int rowMultiplier, columnMultiplier;
            ship.GetMultiplicators(out rowMultiplier, out columnMultiplier);
            // Candidate order: keep the tapped cell at the same index, keep it at the mirrored
            // index, reuse the old anchor, shift the old anchor back by Length-1 along the new
            // axis.
            CellPoint[] checkPoints = new CellPoint[4];
            checkPoints[0] = new CellPoint(
                rotationPoint.Row - index * rowMultiplier,
                rotationPoint.Column - index * columnMultiplier);

            checkPoints[1] = new CellPoint(
                rotationPoint.Row - (ship.Length - index - 1) * rowMultiplier,
                rotationPoint.Column - (ship.Length - index - 1) * columnMultiplier);

            checkPoints[2] = new CellPoint(oldPoint.Row, oldPoint.Column);

            checkPoints[3] = new CellPoint(
                oldPoint.Row - (ship.Length - 1) * rowMultiplier,
                oldPoint.Column - (ship.Length - 1) * columnMultiplier);

            foreach (CellPoint cell in checkPoints)
            {
                ship.Position = cell;
                bool valid = true;
                foreach (CellPoint shipCell in ship.GetCells())
                {
                    if (!PlayingBoard.Board.BoundsChecking(shipCell, uiGameHud.GetDimenstion()))
                    {
                        valid = false;
                        break;
                    }
                }
                if (valid)
                    break;
            }
            // If no candidate fits, the last one tried is returned.
            return ship.Position;
        }

        /// <summary>
        /// The position update, the overlap check and the redraw happen under one lock, so a redraw
        /// never shows a half-applied move.
        /// </summary>
        private void ShipChangeLocation(BaseShipDecorator ship, CellPoint position, ShipOrientation orientation)
        {
            lock (uiLocker)
            {
                ship.Object.Position = position;
                ship.Object.Orientation = orientation;
                isValid = NoteIntersection();
                SetShipsParametrs();
            }
        }

        /// <summary>
        /// Returns false and a null ship when no ship of that type exists.
        /// </summary>
        private bool SearchShip(ShipType kind, out BaseShipDecorator ship)
        {
            ship = null;
            foreach (BaseShipDecorator shipDecorator in ships)
            {
                if (shipDecorator.Object.Type == kind)
                {
                    ship = shipDecorator;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Marks every ship Valid, then compares every ordered pair of ships, so both ships of an
        /// overlapping pair get marked Invalid.
        /// </summary>
        private bool NoteIntersection()
        {
            // The result is false as soon as any pair overlaps; ships that overlap nothing keep
            // the Valid mark from the reset loop.
            bool validity = true;
            // The reset is needed because marks from the previous layout would otherwise stay on
            // ships that no longer overlap.
            foreach (BaseShipDecorator ship in ships)
                ship.Validity = ShipState.Valid;
            foreach (BaseShipDecorator ship1 in ships)
            {
                foreach (BaseShipDecorator ship2 in ships)
                {
                    if (ship1 == ship2)
                        continue;
                    if (CheckIntersection(ship1.Object, ship2.Object))
                    {
                        ship2.Validity = ShipState.Invalid;
                        validity = false;
                    }
                }
            }
            return validity;
        }

        /// <summary>
        /// Only a shared cell counts; ships that merely touch side by side do not intersect.
        /// </summary>
        private bool CheckIntersection(IShip ship1, IShip ship2)
        {
            foreach (CellPoint cell1 in ship1.GetCells())
            {
                foreach (CellPoint cell2 in ship2.GetCells())
                {
                    if (cell1 == cell2)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Every redraw also pushes the board-wide validity, and on the AI board it hides the ships
        /// again after they are drawn.
        /// </summary>
        private void SetShipsParametrs()
        {
            foreach (BaseShipDecorator ship in ships)
            {
                uiGameHud.SetShip(ship.Object.Type, ship.Object.Position, ship.Object.Orientation, ship.Validity, Board);
            }
            uiGameHud.SetDeployValidity(isValid);
            if (!isPlayerMode)
                uiGameHud.VisibilityAIShips(false);
        }

        /// <summary>
        /// Places ships one at a time on a scratch Board sized to the UI dimensions, so each ship
        /// can only take cells that TestSetShip accepts alongside the ships already added. The
        /// board must have room for each ship in turn, because an empty candidate list makes the
        /// point[...] indexing throw.
        /// </summary>
        private void SetRandomParametrs()
        {
            Random rnd = new Random(GlobalRnd.Next());
            Board board = new Board(uiGameHud.GetDimenstion().Row, uiGameHud.GetDimenstion().Column);
            foreach (BaseShipDecorator shipDecorator in ships)
            {
                BaseShip ship = shipDecorator.Object;
                // Next(0, 2) yields 0 or 1, so only the first two enum values are ever chosen.
                ship.Orientation = (ShipOrientation)rnd.Next(0, 2);
                List<CellPoint> point = GetCorrectCell(board, ship);
                CellPoint nextPoint = point[rnd.Next(0, point.Count)];
                ship.Position = nextPoint;
                board.AddShip(ship);
            }
        }

        /// <summary>
        /// Scans cells row by row and tests the ship anchored at each one; the ship's Position is
        /// left at the last tested cell, and the caller overwrites it.
        /// </summary>
        private List<CellPoint> GetCorrectCell(Board board, BaseShip ship)
        {
            List<CellPoint> correctPoint = new List<CellPoint>();
            for (int row = 0; row < board.CountRows; row++)
            {
                for (int column = 0; column < board.CountColumns; column++)
                {
                    var point = new CellPoint(row, column);
                    ship.Position = point;
                    if (board.TestSetShip(ship))
                        correctPoint.Add(point);
                }
            }
            return correctPoint;
        }
        #endregion private
    }
}
