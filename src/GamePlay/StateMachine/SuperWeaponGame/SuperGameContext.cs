/*
 * Holds each side's ammunition on top of the shared game context. The indexer returns the player's
 * ammunition for the left board and the AI's for any other side.
 */
using Drasanex.Battleship.UI.GamePlay;

namespace Drasanex.Battleship.GamePlay.StateMachine.SuperWeaponGame
{
  public class SuperGameContext : GameContext
  {
    private readonly Amunition playerAmunition;
    private readonly Amunition aiamunition;

    public SuperGameContext(Battleship.AI.AIBase ai, Amunition playerAmunition, Amunition aiamunition) : base(ai)
    {
      this.playerAmunition = playerAmunition;
      this.aiamunition = aiamunition;
    }

    public Amunition this[GamePlayHUD.BoardSide board]
    {
      get { return board == GamePlayHUD.BoardSide.Left ? this.playerAmunition : this.aiamunition; }
    }
  }
}
