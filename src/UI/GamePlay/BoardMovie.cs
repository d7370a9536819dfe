/*
 * Bridges game code to the board's ActionScript. Each method packs its arguments into Scaleform
 * Values tagged with the owning movie's id, then invokes the ActionScript function of the same
 * name on the stored board object. Nothing is read back, because the return value of every Invoke
 * is discarded. The ActionScript side must therefore accept each argument list in exactly the
 * order and types built here. Calls that carry an animation id pass it through unchanged.
 */
using System.Collections.Generic;
using Scaleform.GFx;

using Drasanex.Battleship.GamePlay;
using Drasanex.Battleship.GamePlay.Ships;

namespace Drasanex.Battleship.UI.GamePlay
{
    public class BoardMovie
    {
        /// <summary>
        /// newMovie is the board object inside the SWF and newMovieID is the id of the movie that
        /// owns it; both stay fixed for the wrapper's lifetime.
        /// </summary>
        public BoardMovie(Value newMovie, long newMovieID)
        {
            movie = newMovie;
            movieID = newMovieID;
        }

        public void SetBlackout(bool blackout, int animationID)
        {
            Value[] args = new Value[2];

            // Arguments go in this order: the blackout flag, then the animation id.
            args[0] = new Value(blackout, movieID);
            args[1] = new Value(animationID, movieID);

            Value returnValue = new Value();
            movie.Invoke("SetBlackout", args, out returnValue);
        }

        public void SetDraggingShipsMode(bool enabled)
        {
            Value[] args = new Value[1];
            args[0] = new Value(enabled, movieID);

            Value retVal = new Value();
            movie.Invoke("SetDraggingShipsMode", args, out retVal);
        }

        public void SetDraggingSingleAimsMode(bool enabled)
        {
            Value[] args = new Value[1];
            args[0] = new Value(enabled, movieID);

            Value retVal = new Value();
            movie.Invoke("SetDraggingSingleAimsMode", args, out retVal);
        }

        public void AddPegMarker(AttackResult markerType, CellPoint position, int animationID)
        {
            Value[] args = new Value[4];

            // Board coordinates go column first, then row, in this call and most others.
            args[0] = new Value(position.Column, movieID);
            args[1] = new Value(position.Row, movieID);
            // The attack result travels as a small index rather than as the enum;
            // GetPegMarkerTypeIndex does the mapping.
            args[2] = new Value(GetPegMarkerTypeIndex(markerType), movieID);
            args[3] = new Value(animationID, movieID);

            Value returnValue = new Value();
            movie.Invoke("AddPegMarker", args, out returnValue);
        }

        public void SetShowShips(bool showShips, bool showStatuses)
        {
            Value[] args = new Value[2];

            args[0] = new Value(showShips, movieID);
            args[1] = new Value(showStatuses, movieID);
            
            Value returnValue = new Value();
            movie.Invoke("SetShowShips", args, out returnValue);
        }

        public void SetShip(ShipType kind, CellPoint position, ShipOrientation orientation)
        {
            Value[] args = new Value[4];

            // The ship kind is sent as the text of its enum member name.
            args[0] = new Value(kind.ToString(), movieID);
            args[1] = new Value(position.Column, movieID);
            args[2] = new Value(position.Row, movieID);
            // Orientation is reduced to one bool: true for Horizontal and false for any other
            // orientation.
            args[3] = new Value(orientation == ShipOrientation.Horizontal, movieID);

            Value returnValue = new Value();
            movie.Invoke("SetShip", args, out returnValue);
        }

        public void SetShipStatus(ShipType kind, GamePlayHUD.ShipStatus status, int hits, int animationID)
        {
            Value[] args = new Value[4];

            // The status is sent as the text of its GamePlayHUD.ShipStatus member name, and hits
            // as a plain count.
            args[0] = new Value(kind.ToString(), movieID);
            args[1] = new Value(status.ToString(), movieID);
            args[2] = new Value(hits, movieID);
            args[3] = new Value(animationID, movieID);

            Value returnValue = new Value();
            movie.Invoke("SetShipStatus", args, out returnValue);
        }

        public void ClearBoard()
        {
            // A function without parameters still gets an empty argument array.
            Value[] args = new Value[0];
            Value returnValue = new Value();
            movie.Invoke("ClearBoard", args, out returnValue);
        }

        public void ShowCrossAim(bool show, bool trackMouse, int row, int column)
        {
            Value[] args = new Value[4];

            args[0] = new Value(show, movieID);
            args[1] = new Value(trackMouse, movieID);
            // The parameters come in as row, column but are sent column first, which matches the
            // column-before-row order used elsewhere.
            args[2] = new Value(column, movieID);
            args[3] = new Value(row, movieID);

            Value returnValue = new Value();
            movie.Invoke("ShowCrossAim", args, out returnValue);
        }

        public void ShowSingleAim(int aimId, bool show, int row, int column, int animationID)
        {
            Value[] args = new Value[5];

            // Unlike most other calls, this one sends row before column, and the aim id comes
            // first.
            args[0] = new Value(aimId, movieID);
            args[1] = new Value(show, movieID);
            args[2] = new Value(row, movieID);
            args[3] = new Value(column, movieID);
            args[4] = new Value(animationID, movieID);

            Value returnValue = new Value();
            movie.Invoke("ShowSingleAim", args, out returnValue);
        }

        /// <summary>
        /// Clears the single aims - those on double-tapped command center.
        /// </summary>
        public void ClearSingleAims()
        {
            Value[] args = new Value[0];
            Value returnValue = new Value();

            movie.Invoke("ClearSingleAims", args, out returnValue);
        }

        /// <summary>
        /// Sets the decoy ship.
        /// </summary>
        /// <param name="position">Position.</param>
        /// <param name="orientation">Orientation.</param>
        /// <param name="length">Length.</param>
        public void SetDecoy(CellPoint position, ShipOrientation orientation, int length)
        {
            Value[] args = new Value[4];
            // The layout matches SetShip without the kind, with the decoy's length added at the
            // end.
            args[0] = new Value(position.Column, movieID);
            args[1] = new Value(position.Row, movieID);
            args[2] = new Value(orientation == ShipOrientation.Horizontal, movieID);
            args[3] = new Value(length, movieID);

            Value returnValue = new Value();
            movie.Invoke("SetDecoy", args, out returnValue);
        }

        /// <summary>
        /// Shows the mine migration.
        /// </summary>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        /// <param name="animationID" >The animation id.</param>
        public void ShowMineMigration(CellPoint from, CellPoint to, int animationID)
        {
            // Sends the start cell, then the destination cell, each column before row, then the
            // animation id.
            Value[] args = new Value[5];
            args[0] = new Value(from.Column, movieID);
            args[1] = new Value(from.Row, movieID);
            args[2] = new Value(to.Column, movieID);
            args[3] = new Value(to.Row, movieID);
            args[4] = new Value(animationID, movieID);

            Value returnValue = new Value();
            movie.Invoke("ShowMineMigration", args, out returnValue);
        }

        /// <summary>
        /// Gets the index of the marker type.
        /// </summary>
        /// <returns>The peg marker type index.</returns>
        /// <param name="attackResult">Attack result.</param>
        private int GetPegMarkerTypeIndex(AttackResult attackResult)
        {
            // Maps Miss to 0, Hit to 1, ProtectedHit to 2 and DecoyClose to 3.
            if(attackResult == AttackResult.Miss)
            {
                return 0;
            }
            else if(attackResult == AttackResult.Hit)
            {
                return 1;
            }
            else if(attackResult == AttackResult.ProtectedHit)
            {
                return 2;
            }
            else if(attackResult == AttackResult.DecoyClose)
            {
                return 3;
            }
            
            // Any other attack result yields -1, which AddPegMarker passes on as is.
            return -1;
        }

        /// <summary>
        /// Shows the text under board.
        /// </summary>
        /// <param name="text">Text.</param>
        public void ShowTextUnderBoard(List<string> text, GamePlayHUD.ContextDisplayMode typeShowText)
        {
            Value[] args = new Value[3];

            string topString = string.Empty;
            string bottomString = string.Empty;

            // Only the first two entries are used: the first becomes the top line and the second
            // the bottom line. A missing entry becomes an empty string, and entries past the
            // second are dropped. For example, a one-item list sends that item and "".
            int textCount = text.Count;
            if (textCount > 0)
            {
                topString = text[0];
            }

            if (textCount > 1)
            {
                bottomString = text[1];
            }

            args[0] = new Value(topString, movieID);
            args[1] = new Value(bottomString, movieID);
            // The display mode is sent as its underlying int value.
            args[2] = new Value((int)typeShowText, movieID);

            Value returnValue = new Value();
            movie.Invoke("ShowTextUnderBoard", args, out returnValue);
        }

        /// <summary>
        /// Sets the hidden targets.
        /// Hidden targets are those on which player can't shoot - the targets where you've already shot.
        /// </summary>
        /// <param name="hidden">If set to <c>true</c> hidden.</param>
        public void SetHiddenTargets(bool hidden)
        {
            Value[] args = new Value[1];

            // A single bool switches all hidden targets at once.
            args[0] = new Value(hidden, movieID);

            Value returnValue = new Value();
            movie.Invoke("SetHiddenTargets", args, out returnValue);
        }

        /// <summary>
        /// ActionScript board object that every Invoke targets.
        /// </summary>
        private Value movie;
        /// <summary>
        /// Id of the owning movie, attached to every Value built here.
        /// </summary>
        private long movieID;
    }
}
