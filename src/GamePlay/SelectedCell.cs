using System.Threading;
using Drasanex.Battleship.UI.GamePlay;

namespace Drasanex.Battleship.GamePlay
{
    /// <summary>
    /// A cell the player picked on a board. Each click gets a new ID; a dragged aim keeps the ID it
    /// was shown with, which tells a drag from a new aim.
    /// </summary>
    public class SelectedCell
    {
        private static int lastId;

        public SelectedCell(GamePlayHUD.BoardSide board, CellPoint point)
            : this(board, point, Interlocked.Increment(ref lastId))
        {
        }

        public SelectedCell(GamePlayHUD.BoardSide board, CellPoint point, int id)
        {
            Board = board;
            Point = point;
            ID = id;
        }

        public GamePlayHUD.BoardSide Board { get; private set; }
        public CellPoint Point { get; set; }
        public int ID { get; private set; }
    }
}
