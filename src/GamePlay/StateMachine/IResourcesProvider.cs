/*
 * Bundles shared gameplay services for states (HUD, cut scenes, game info, UI board) and defines a
 * three-valued ship state.
 */
using Drasanex.Battleship.UI.GamePlay;

namespace Drasanex.Battleship.GamePlay.StateMachine {
    public interface IResourcesProvider {
        GamePlayHUD GameHUD { get; }
        ICutSceneManager CutSceneManager { get; }
        GameInfo GameInfo { get; }
        IUIGameBoard UIBoard { get; }
    }

    public enum ShipState {
        Unknown,
        Valid,
        Invalid
    }
}
