/*
 * Fixed English tips shown under the boards during deployment, classic, salvo and super-weapon
 * turns. SalvoSelectTargetsTip has a {0} placeholder that string formatting fills with a target
 * count. UpdatindTip blinks while super-weapon shots animate.
 */
namespace Drasanex.Battleship.GamePlay.StateMachine
{
    public class TextOnBoardHelper
    {
        public const string DeployDragTip = "Click and drag  to move a ship into position";
        public const string DeployRotateTip = "Click on a ship to rotate its position";

        public const string ClassicPlayerTurnCommonTip = "Click on aim, then press Fire";
        public const string ClassicPlayerTurnDoubleTapTip = "Double click to fire immediately";

        public const string SalvoSelectTargetsTip = "Select {0} targets";
        public const string SalvoSelectOneTargetTip = "Select 1 target";

        public const string SalvoPressFireTip = "Press the Fire button to launch the salvo";

        public const string SuperCommonTip = "Click to aim, then press Fire";
        public const string SuperDoubleTapTip = "Double click to fire immediately";

        public const string AITurnTip = "Enemy targeting - please stand by";
        public const string UpdatindTip = "Updating...";
    }
}
