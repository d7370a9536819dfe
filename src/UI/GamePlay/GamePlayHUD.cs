/*
 * Drives the in-game HUD movie, which holds two board sub-movies (left and right) and ten buttons.
 * Game code calls its methods to place ships, pegs, aims and status, and most of these forward to
 * the BoardMovie for the chosen side. Calls that start visuals get an id from StoreAnimation and
 * return it, or InvalidAnimationId when nothing is reserved. Callbacks from the movie arrive
 * through the public On… handlers and are raised again as .NET events.
 * OnRegisterGamePlaySWFCallback must create the boards before any board call, and Init must fill
 * the buttons before any button call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Scaleform.GFx;

using Drasanex.Battleship.Common;
using Drasanex.Battleship.GamePlay;
using Drasanex.Battleship.GamePlay.Ships;
using Drasanex.Battleship.GamePlay.SuperWeapons;
using static Drasanex.Battleship.GamePlay.StateMachine.HelperBase;

namespace Drasanex.Battleship.UI.GamePlay
{
	public class GamePlayHUD : GFxMovie, IGameHudManagement
	{
		/// <summary>
		/// Holds the callback passed to the constructor. It is raised only from OnInitialized,
		/// after Init has looked up the buttons.
		/// </summary>
		private event EventHandler initialized = null;

		public event EventHandler<EventArgs<SelectedCell>> MouseDown;
		public event EventHandler<EventArgs<ShipType, CellPoint>> ShipPlacementChanged;
		public event EventHandler<EventArgs<ButtonID>> ButtonClick;
		public event EventHandler<EventArgs<SelectedCell>> AimMove;
		public event EventHandler<System.EventArgs> DraggingShipBegin;

		public enum BoardSide { Left = 0, Right };

		public enum ButtonID
		{
			Menu = 0, Redeploy, Ok, Fire1, Fire2, Fire3, Fire4, Debug1, Debug2, Debug3, ButtonsCount
		};

		public enum ShipStatus
		{
			shield = 0, ok, hit, sunk, first_hit, second_hit
		};

		/// <summary>
		/// Indexed by ButtonID, so it has ten slots (ButtonsCount). Every slot stays null until
		/// Init runs.
		/// </summary>
		private Value[] buttons = new Value[(int)ButtonID.ButtonsCount];
		/// <summary>
		/// Has one slot per BoardSide name, so two. Code elsewhere reaches the other side with 1 -
		/// side, which relies on this count.
		/// </summary>
		private BoardMovie[] boards = new BoardMovie[System.Enum.GetNames(typeof(BoardSide)).Length];

		public GamePlayHUD(Scaleform.SFManager sfmgr, Scaleform.SFMovieCreationParams creationParams, GFxCamera gfxCamera,
			EventHandler onInitialized)
			: base(sfmgr, creationParams, gfxCamera)
		{
			this.initialized = onInitialized;
		}

		public void EnableCheats()
		{
			// Reads the buttons array, so it is only meaningful after Init has filled it. When
			// cheat mode is off, the debug buttons keep their default visibility from the movie.
			if (IsCheatModeEnabled())
			{
				buttons[(int)ButtonID.Debug1].SetMember("visible", true);
				buttons[(int)ButtonID.Debug2].SetMember("visible", true);
				buttons[(int)ButtonID.Debug3].SetMember("visible", true);
			}
		}

		public void SetShowShips(BoardSide board, bool showShips, bool showStatuses)
		{
			boards[(int)board].SetShowShips(showShips, showStatuses);
		}

		public void SetShip(BoardSide board, ShipType kind, CellPoint position, ShipOrientation orientation)
		{
			boards[(int)board].SetShip(kind, position, orientation);
		}

		public int SetShipStatusArray(BoardSide board, List<ShipStatusArg> shipStatusArgs)
		{
			// An empty list logs an error and returns without reserving an animation id. A null
			// list throws at Count.
			if (shipStatusArgs.Count == 0)
			{
				Logger.Error("SetShipStatusArray : array is empty!");
				return InvalidAnimationId;
			}

			int animationID = this.StoreAnimation();
			bool firstElement = true;

			foreach (ShipStatusArg shipStatusArg in shipStatusArgs)
			{
				// Only the first ship gets the stored id and the rest get InvalidAnimationId, so
				// the whole batch is reported through one id.
				boards[(int)board].SetShipStatus(shipStatusArg.ShipType, shipStatusArg.Status, 
					shipStatusArg.NumberOfHit, firstElement ? animationID : InvalidAnimationId);
				firstElement = false;
			}
			return animationID;
		}

		public int AddPegMarker(BoardSide board, AttackResult markerType, CellPoint position)
		{
			int animationID = this.StoreAnimation();
			
			boards[(int)board].AddPegMarker(markerType, position, animationID);

			return animationID;
		}

		public int AddPegMarkerArray(BoardSide board, Dictionary<AttackInfo, CellPoint> positions)
		{
			// Same rule as SetShipStatusArray: empty input reserves nothing. The id goes to
			// whichever entry the dictionary enumerates first.
			if (positions.Values.Count == 0)
			{
				Logger.Error("AddPegMarkerArray : array is empty!");
				return InvalidAnimationId;
			}

			int animationID = this.StoreAnimation();

			bool firstElement = true;

			foreach (KeyValuePair<AttackInfo, CellPoint> element in positions)
			{
				boards[(int)board].AddPegMarker(element.Key.Result, element.Value, firstElement ? animationID : InvalidAnimationId);
				firstElement = false;
			}

			return animationID;
		}

		public void SetDeployShipsMode(bool enabled)
		{
			//call in case of restarting the game, when the board will be in opponent mode
			SetActiveBoard(BoardSide.Left);

			// Dragging is switched on the left board only. Ok and Redeploy are shown or hidden
			// together with it.
			boards[(int)BoardSide.Left].SetDraggingShipsMode(enabled);

			buttons[(int)ButtonID.Ok].SetMember("visible", enabled);
			buttons[(int)ButtonID.Redeploy].SetMember("visible", enabled);
		}

		public void SetDraggingSingleAimsMode(BoardSide board, bool enabled)
		{
			boards[(int)board].SetDraggingSingleAimsMode(enabled);
		}

		public void SetOkButtonEnabled(bool enabled)
		{
			buttons[(int)ButtonID.Ok].SetMember("enabled", enabled);
		}

		public void SetFireButtonState(ButtonID id, bool visible, int charge, int maxCharge)
		{
			Value[] arguments = new Value[4];
			// Converts the button id to a zero-based fire slot for the movie. Fire1 becomes 0 and
			// Fire3 becomes 2. Ids outside Fire1..Fire4 are not checked and give slots out of that
			// range.
			arguments[0] = new Value((int)id - (int)ButtonID.Fire1);
			arguments[1] = new Value(visible);
			arguments[2] = new Value(charge);
			arguments[3] = new Value(maxCharge);
			Value data = new Value();

			movie.Invoke("SetFireButtonState", arguments, out data);
		}

		public void SetFireButtonWeapon(ButtonID id, SuperWeapon weapon)
		{
			Value[] arguments = new Value[2];
			arguments[0] = new Value((int)id - (int)ButtonID.Fire1);
			arguments[1] = new Value(GetWeaponDecalName(weapon));
			Value data = new Value();

			movie.Invoke("SetFireButtonDecal", arguments, out data);
		}

		public void SetSelectedFireButton(ButtonID id)
		{
			Value[] arguments = new Value[1];
			arguments[0] = new Value((int)id - (int)ButtonID.Fire1);
			Value data = new Value();

			movie.Invoke("SetSelectedFireButton", arguments, out data);
		}

		public int SetActiveBoard(BoardSide board)
		{
			// The id is tied to the blackout of the opposite board, and the active board un-blacks
			// without one.
			int animationID = this.StoreAnimation();

			boards[(int)board].SetBlackout(false, InvalidAnimationId);
			// 1 - side picks the other board. Left (0) gives Right (1) and Right gives Left.
			boards[1 - (int)board].SetBlackout(true, animationID);

			// The active board shows a cross aim that follows the mouse. The other board's cross
			// aim is hidden.
			this.ShowCrossAim(board, true, true, 0, 0);
			this.ShowCrossAim((BoardSide)(1 - (int)board), false, false, 0, 0);

			return animationID;
		}

		public void ClearBoards(BoardSide board)
		{
			boards[(int)board].ClearBoard();
		}

		public void ShowCrossAim(BoardSide board, bool show, bool trackMouse, int row = 0, int column = 0)
		{
			boards[(int)board].ShowCrossAim(show, trackMouse, row, column);
		}

		public int ShowSingleAim(BoardSide board, int aimId, bool show, int row, int column)
		{
			if (show)
			{
				AudioManager.PlaySound(BoardActionFileNames.Select_Release_Target1_1);
			}
			
			// Hiding an aim plays no sound and reserves no id, so callers get InvalidAnimationId
			// back.
			int animationID = show ? this.StoreAnimation() : InvalidAnimationId;

			boards[(int)board].ShowSingleAim(aimId, show, row, column, animationID);

			return animationID;
		}

		public int ShowSingleAimArray(BoardSide board, bool show, Dictionary<int, CellPoint> positions)
		{
			// Empty input logs, plays nothing and returns InvalidAnimationId. When show is true,
			// the sound plays once for the whole batch.
			if (positions.Values.Count == 0)
			{
				Logger.Error("ShowSingleAimArray : array is empty!");
				return InvalidAnimationId;
			}

			if (show)
			{
				AudioManager.PlaySound(BoardActionFileNames.Select_Release_Target1_1);
			}

			int animationID = show ? this.StoreAnimation() : InvalidAnimationId;

			bool firstElement = true;

			foreach (KeyValuePair<int, CellPoint> element in positions)
			{
                boards[(int)board].ShowSingleAim(element.Key, show, element.Value.Row, element.Value.Column, firstElement ? animationID : InvalidAnimationId);
				firstElement = false;
			}

			return animationID;
		}

		public void ClearSingleAims(BoardSide board)
		{
			boards[(int)board].ClearSingleAims();
		}

		public int ShowSeaMineMigration(BoardSide board, CellPoint from, CellPoint to)
		{
			int animationID = this.StoreAnimation();

			boards[(int)board].ShowMineMigration(from, to, animationID);
			return animationID;
		}

		public int DisplayInvalidShot(BoardSide playerBoard, CellPoint position)
		{
			// Only logs the position. No animation is started and the method always returns
			// InvalidAnimationId.
			Logger.Log(String.Format("InvalidShot! Position: {0}", position), LoggerActor.Simulator);
            return InvalidAnimationId;
		}

		public void SetDecoy(BoardSide board, CellPoint position, ShipOrientation orientation, int length)
		{
			boards[(int)board].SetDecoy(position, orientation, length);
		}

		public enum ContextDisplayMode
		{
			Type = 0, Blink
		}

		public void DisplayContextHint(List<string> text, BoardSide boardSide, ContextDisplayMode typeShowText)
		{
			boards[(int)boardSide].ShowTextUnderBoard(text, typeShowText);
		}

		public void SetHiddenTargets(bool hidden)
		{
			// The same flag is applied to both boards.
			boards[(int)BoardSide.Left].SetHiddenTargets(hidden);
			boards[(int)BoardSide.Right].SetHiddenTargets(hidden);
		}

		protected void OnMouseDown(EventArgs<SelectedCell> e)
		{
			// Copies the delegate before the null check, so a handler removed between the check
			// and the call cannot cause a null invocation.
			EventHandler<EventArgs<SelectedCell>> eh = MouseDown;
			if (eh != null) eh(this, e);
		}

		protected void OnShipPlacementChanged(ShipType shipType, CellPoint newPosition)
		{
			EventHandler<EventArgs<ShipType, CellPoint>> eh = ShipPlacementChanged;
			if (eh != null) eh(this, new EventArgs<ShipType, CellPoint>(shipType, newPosition));
		}

		protected void OnButtonClick(ButtonID id)
		{
			EventHandler<EventArgs<ButtonID>> eh = ButtonClick;
			if (eh != null) eh(this, new EventArgs<ButtonID>(id));
		}

		protected void OnInitialized()
		{
			// Passes this HUD as sender.
			if (initialized != null) initialized(this, new EventArgs());
		}

		#region IGameHudManagement Members

		void IGameHudManagement.SetVisible(bool visibility)
		{
			// Explicit interface member that forwards to the base movie's SetVisible.
			SetVisible(visibility);
		}

		#endregion

		#region GFxDrivenObject Members

		public void OnRegisterGamePlaySWFCallback(Value movieRef, Value leftBoardMovieRef, Value rightBoardMovieRef)
		{
			Logger.Trace("OnRegisterGamePlaySWFCallback : " + this.MovieName);

			// Both boards are built here from the movie references. Until this runs, every board
			// method throws on a null slot.
			boards[(int)BoardSide.Left] = new BoardMovie(leftBoardMovieRef, this.MovieID);
			boards[(int)BoardSide.Right] = new BoardMovie(rightBoardMovieRef, this.MovieID);

			OnRegisterSWFCallback(movieRef);
		}

		public void OnBoardMouseClick(string boardName, int cellX, int cellY)
		{
			// boardName must match a BoardSide name exactly ("Left" or "Right"), or Enum.Parse
			// throws ArgumentException.
			BoardSide board = (BoardSide)Enum.Parse(typeof(BoardSide), boardName);
			// cellY goes in the row position and cellX in the column position, the same order the
			// other handlers pass to CellPoint.
			SelectedCell position = new SelectedCell(board, new CellPoint(cellY, cellX));
			OnMouseDown(new EventArgs<SelectedCell>(position));
		}

		public void OnDragShipStarted()
		{
			OnDraggingShipBegin();
		}

		public void OnShipDragged(string shipType, int column, int row)
		{
			// shipType must be a ShipType name, or Enum.Parse throws.
			OnShipPlacementChanged((ShipType)Enum.Parse(typeof(ShipType), shipType), new CellPoint(row, column));
		}

		public void OnMenuButtonClick()
		{
			AudioManager.PlaySound(UIActionFileNames.Button_Press1_1);
			OnButtonClick(ButtonID.Menu);
		}

		public void OnRedeployButtonClick()
		{
			// Unlike the other buttons, Redeploy plays no press sound.
			OnButtonClick(ButtonID.Redeploy);
		}

		public void OnOKButtonClick()
		{
			AudioManager.PlaySound(UIActionFileNames.Button_Press1_1);
			OnButtonClick(ButtonID.Ok);
		}

		public void OnFireButtonClick(int id)
		{
			AudioManager.PlaySound(UIActionFileNames.Button_Press1_1);
			// Reverse of the slot mapping in SetFireButtonState. Slot 0 raises Fire1 and slot 3
			// raises Fire4.
			OnButtonClick(ButtonID.Fire1 + id);
		}

		public void OnDebugButtonClick(int id)
		{
			AudioManager.PlaySound(UIActionFileNames.Button_Press1_1);

			// Ids 1 to 3 map to Debug1..Debug3. Any other id plays the sound but raises no
			// ButtonClick.
			switch (id)
			{
				case 1:
					OnButtonClick(ButtonID.Debug1);
					break;
				case 2:
					OnButtonClick(ButtonID.Debug2);
					break;
				case 3:
					OnButtonClick(ButtonID.Debug3);
					break;
			}
		}

		protected void OnAimMove(int id, CellPoint position)
		{
			EventHandler<EventArgs<SelectedCell>> eh = AimMove;
			// Every aim move is reported on the Right board, with the aim index carried in
			// SelectedCell.
			if (eh != null) eh(this, new EventArgs<SelectedCell>(new SelectedCell(BoardSide.Right, position, id)));
		}

		protected void OnDraggingShipBegin()
		{
			EventHandler<System.EventArgs> eh = DraggingShipBegin;
			if (eh != null) eh(this, new System.EventArgs());
		}

		public void OnSingleAimDragged(int aimIndex, int column, int row)
		{
			OnAimMove(aimIndex, new CellPoint(row, column));
		}

		#endregion

		#region GFxMovie Members

		/// <summary>
		/// Fills every button slot except ButtonsCount by looking up movie members by name. It then
		/// applies cheat visibility and fires the initialized callback, in that order, so the
		/// callback sees buttons that are ready.
		/// </summary>
		protected override void Init()
		{
			buttons[(int)ButtonID.Menu] = movie.GetMember("btnMenu");
			buttons[(int)ButtonID.Redeploy] = movie.GetMember("btnRedeploy");
			buttons[(int)ButtonID.Ok] = movie.GetMember("btnOk");

			buttons[(int)ButtonID.Fire1] = movie.GetMember("btnFire1");
			buttons[(int)ButtonID.Fire2] = movie.GetMember("btnFire2");
			buttons[(int)ButtonID.Fire3] = movie.GetMember("btnFire3");
			buttons[(int)ButtonID.Fire4] = movie.GetMember("btnFire4");

			buttons[(int)ButtonID.Debug1] = movie.GetMember("btnDebug1");
			buttons[(int)ButtonID.Debug2] = movie.GetMember("btnDebug2");
			buttons[(int)ButtonID.Debug3] = movie.GetMember("btnDebug3");

			EnableCheats();

			OnInitialized();
		}

		#endregion
	}
}
