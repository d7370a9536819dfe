/*
 * xUnit tests of fleets and boards: deploying both fleets through the running game, the placing
 * and turning rules of DeployGameMode, and shots, shields, decoys and the end of a match on a bare
 * GameInfo. The game-driven tests start with Game.Begin and send UI events by name. They then
 * parse the printed root.<side>Board.SetShip calls back into ships, so that a drawn layout can be
 * compared with the fleets GameInfo ends up holding. The rule tests build ships at fixed cells and
 * trace them through Board, through DeployGameMode with a FakeBoard that only records validity and
 * ship states, and through GameInfo.MakeShot and MakeMultiShot. Fleets are compared as sorted
 * text, so neither order nor object identity matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Drasanex.Battleship.GamePlay;
using Drasanex.Battleship.GamePlay.PlayingBoard;
using Drasanex.Battleship.GamePlay.Ships;
using Drasanex.Battleship.GamePlay.StateMachine;
using Drasanex.Battleship.GamePlay.StateMachine.Deploy;
using Drasanex.Battleship.GamePlay.SuperWeapons;
using Drasanex.Battleship.UI.GamePlay;
using Xunit;
using static Drasanex.Battleship.UI.GamePlay.GamePlayHUD;

public class FleetTests
{
    private const ShipOrientation H = ShipOrientation.Horizontal;
    private const ShipOrientation V = ShipOrientation.Vertical;
    /// <summary>
    /// Captures the board word, the ship type name, the two printed numbers in order and the flag,
    /// e.g. root.leftBoard.SetShip("Cruiser", 3, 7, true) gives left, Cruiser, 3, 7 and true.
    /// </summary>
    private static readonly Regex SetShipLine = new Regex(@"root\.(\w+)Board\.SetShip\(""(\w+)"", (\d+), (\d+), (true|false)\)");

    [Fact]
    public void DeployPlacesBothFleetsAndTheBattleTakesThemAsShown()
    {
        Game.Begin();
        Game.Send("OnClassicGameButtonClick");
        // Waiting for the deploy tip makes sure both fleets are drawn before Printed is parsed.
        Game.WaitFor("ShowTextUnderBoard(\"Click and drag");
        var left = Drawn(Game.Printed(), "left");
        var right = Drawn(Game.Printed(), "right");
        var standard = new[] { "AircraftCarrier", "Battleship", "Cruiser", "Destroyer", "Submarine" };
        Assert.Equal(standard, left.Keys.OrderBy(type => type));
        Assert.Equal(standard, right.Keys.OrderBy(type => type));
        AssertApartOnTheBoard(left.Values);
        AssertApartOnTheBoard(right.Values);
        Assert.Contains("root.rightBoard.SetShowShips(false", Game.Printed());

        var carrier = left["AircraftCarrier"];
        // Dragging the destroyer onto the carrier's first cell makes the two overlap, so OK must
        // be disabled while the destroyer is still redrawn at that cell.
        var printed = Typed($"OnShipDragged Destroyer {carrier.Position.Column} {carrier.Position.Row}");
        Assert.Equal(carrier.Position, Drawn(printed, "left")["Destroyer"].Position);
        Assert.Contains("root.btnOk.enabled = false", printed);

        var destroyer = left["Destroyer"];
        var horizontal = destroyer.Orientation == H;
        // The destroyer is moved into the bottom-right corner and clicked to turn it. A horizontal
        // one at column 8, row 9 turned vertical about the clicked cell would run past row 9, so
        // it is expected at row 8, column 8, now vertical (flag false). A vertical one at column
        // 9, row 8 would run past column 9, so it lands at the same cell, horizontal.
        Game.Send(horizontal ? "OnShipDragged Destroyer 8 9" : "OnShipDragged Destroyer 9 8");
        printed = Typed(horizontal ? "OnBoardMouseClick Left 8 9" : "OnBoardMouseClick Left 9 8");
        Assert.Contains($"root.leftBoard.SetShip(\"Destroyer\", 8, 8, {(horizontal ? "false" : "true")})", printed);

        // Printed holds every drawing so far and Drawn keeps the last line for each type, so this
        // is the layout just before the redeploy.
        var before = Layout(Drawn(Game.Printed(), "left").Values);
        printed = Typed("OnRedeployButtonClick");
        var redeployed = Drawn(printed, "left");
        Assert.Equal(standard, redeployed.Keys.OrderBy(type => type));
        AssertApartOnTheBoard(redeployed.Values);
        // Redeploy must move at least one ship and enable OK again.
        Assert.NotEqual(before, Layout(redeployed.Values));
        Assert.Contains("root.btnOk.enabled = true", printed);

        Game.Send("OnOKButtonClick");
        Game.WaitFor("Click on aim, then press Fire");
        // After OK, the game's own fleets must match the last drawn layouts: the redeployed left
        // one and the right one drawn at the start.
        Assert.Equal(Layout(redeployed.Values), Layout(Game.Adapter.GameInfo[BoardSide.Left].Ships.Cast<BaseShip>()));
        Assert.Equal(Layout(right.Values), Layout(Game.Adapter.GameInfo[BoardSide.Right].Ships.Cast<BaseShip>()));
    }

    [Fact]
    public void SuperWeaponsAddTheDecoyAndTheReinforcementAndShieldTheFleet()
    {
        Game.Begin();
        // Slots 1 to 3 are written before the selection screen opens, so Play starts with these
        // three weapons.
        PlayerPreferences.SetInt("SuperWeapon1", (int)SuperWeapon.Decoy);
        PlayerPreferences.SetInt("SuperWeapon2", (int)SuperWeapon.Reinforcement);
        PlayerPreferences.SetInt("SuperWeapon3", (int)SuperWeapon.Shield);
        Game.Send("OnSuperWeaponsButtonClick");
        Game.WaitFor("UI/WeaponSelectionScreen.gfx root.SetWeaponDescription(");
        Game.Send("OnPlayButtonClick");
        Game.WaitFor("ShowTextUnderBoard(\"Click and drag");
        var left = Drawn(Game.Printed(), "left");
        // Seven ships are expected: the five standard ones plus the decoy and the reinforcement
        // cruiser, each drawn with shield status.
        Assert.Equal(7, left.Count);
        AssertApartOnTheBoard(left.Values);
        Assert.Equal(7, Regex.Matches(Game.Printed(), @"root\.leftBoard\.SetShipStatus\(""\w+"", ""shield""").Count);

        Game.Send("OnOKButtonClick");
        Game.WaitFor("root.btnRedeploy.visible = false");
        var fleet = Game.Adapter.GameInfo[BoardSide.Left].Ships.Cast<BaseShip>().ToList();
        Assert.Equal(Layout(left.Values), Layout(fleet));
        // Every ship, the decoy included, has Shield set. The decoy copies a real ship of the same
        // fleet in length and in the type it reports.
        Assert.All(fleet, ship => Assert.True(ship.Shield));
        Assert.Single(fleet.OfType<ReinforcementCruiser>());
        var decoy = Assert.Single(fleet.OfType<DecoyShip>());
        Assert.Contains(decoy.MimicryShip, fleet);
        Assert.False(decoy.MimicryShip is DecoyShip);
        Assert.Equal(decoy.Length, decoy.MimicryShip.Length);
        Assert.Equal(decoy.MimicryShip.Type, decoy.Type);
    }

    [Fact]
    public void AMatchOfDeployedFleetsMissesHitsSinksAndEnds()
    {
        var info = NewMatch();
        foreach (var side in new[] { BoardSide.Left, BoardSide.Right })
        {
            // A DeployGameMode built on a FakeBoard supplies a full fleet for each side, and that
            // fleet is copied into GameInfo.
            foreach (var ship in new DeployGameMode(new FakeBoard(), side, side == BoardSide.Left).Ships)
            {
                info[side].AddShip(ship);
            }
        }
        // SetActivePlayer is not called again, and the assertions on enemy.Board show that every
        // shot in this test lands on Right's board.
        info.SetActivePlayer(BoardSide.Right);
        var enemy = info[BoardSide.Right];
        // This is the first cell in row-major order with no ship, e.g. (0,0) unless a ship covers
        // it.
        var sea = Enumerable.Range(0, 100).Select(i => new CellPoint(i / 10, i % 10)).First(cell => enemy.Board.GetShip(cell) == null);
        Assert.Equal(AttackResult.Miss, info.MakeShot(sea).Result);
        Assert.Equal(CellState.Miss, enemy.Board[sea]);
        // A cell already marked Miss can't take another shot.
        Assert.Equal(AttackResult.InvalidShot, info.MakeShot(sea).Result);

        foreach (var ship in enemy.Ships.ToList())
        {
            var cells = ship.GetCells().ToList();
            foreach (var cell in cells)
            {
                Assert.False(info.IsFinished);
                var hit = info.MakeShot(cell);
                Assert.Equal(AttackResult.Hit, hit.Result);
                Assert.Same(ship, hit.Ship);
                // A ship stays alive until its last cell is hit, and IsFinished stays false until
                // the last cell of the last ship.
                Assert.Equal(cell != cells.Last(), ship.Alive);
                Assert.Equal(CellState.Hit, enemy.Board[cell]);
            }
        }
        Assert.True(info.IsFinished);
        // Left wins because its board was never shot. NewGame then brings the turn counter back to
        // 0.
        Assert.Same(info[BoardSide.Left], info.Winner);
        info.NewGame();
        Assert.Equal(0, info.Turn);
    }

    [Fact]
    public void ABoardTakesAShipOnlyInsideItAndOffOtherShips()
    {
        var board = new Board(10, 10);
        // The cruiser covers (2,2), (2,3) and (2,4). A vertical destroyer at (1,3) would take
        // (2,3), so it is refused.
        board.AddShip(new Cruiser(new CellPoint(2, 2), H));
        Assert.False(board.TestSetShip(new Destroyer(new CellPoint(1, 3), V)));
        // Ships may touch: (2,5) starts right after the cruiser's end and (3,2) lies right below
        // it.
        Assert.True(board.TestSetShip(new Destroyer(new CellPoint(2, 5), H)));
        Assert.True(board.TestSetShip(new Destroyer(new CellPoint(3, 2), H)));
        // A five-cell carrier down column 9 fits from row 5 (rows 5 to 9) but not from row 6. A
        // horizontal destroyer at column 9, and any ship at row -1, would leave the board.
        Assert.True(board.TestSetShip(new AircraftCarrier(new CellPoint(5, 9), V)));
        Assert.False(board.TestSetShip(new AircraftCarrier(new CellPoint(6, 9), V)));
        Assert.False(board.TestSetShip(new Destroyer(new CellPoint(0, 9), H)));
        Assert.False(board.TestSetShip(new Destroyer(new CellPoint(-1, 0), V)));

        // The expectations read Board(5, 8) as five rows of eight columns. A destroyer at row 4,
        // column 6 fits lying across columns 6 and 7, but standing up it would need row 5.
        var wide = new Board(5, 8);
        Assert.True(wide.TestSetShip(new Destroyer(new CellPoint(4, 6), H)));
        Assert.False(wide.TestSetShip(new Destroyer(new CellPoint(4, 6), V)));
    }

    [Fact]
    public void AClickTurnsAShipAboutTheCellAndKeepsItOnTheBoard()
    {
        Game.Begin();
        var battleship = new Battleship(new CellPoint(0, 0), H);
        var mode = new DeployGameMode(new FakeBoard(), BoardSide.Left, new BaseShip[] { battleship }, true);
        // The orientation is set after the mode is built, so the trace below starts from a known
        // orientation.
        battleship.Orientation = H;
        // Horizontal at (5,5), the battleship covers columns 5 to 8, and column 7 is its third
        // cell. Turning about that cell puts it vertical in column 7 with the clicked cell still
        // third, i.e. rows 3 to 6. A click off the ship then changes nothing.
        mode.ShipChangePosition(ShipType.Battleship, new CellPoint(5, 5));
        mode.ShipMaybeChangePosition(new CellPoint(5, 7));
        Assert.Equal((new CellPoint(3, 7), V), (battleship.Position, battleship.Orientation));
        mode.ShipMaybeChangePosition(new CellPoint(0, 0));
        Assert.Equal((new CellPoint(3, 7), V), (battleship.Position, battleship.Orientation));

        // Still vertical, at (6,9) it covers rows 6 to 9 of column 9. Turned about its first cell
        // it would lie across columns 9 to 12, so it is expected pulled back to start at column 6.
        mode.ShipChangePosition(ShipType.Battleship, new CellPoint(6, 9));
        mode.ShipMaybeChangePosition(new CellPoint(6, 9));
        Assert.Equal((new CellPoint(6, 6), H), (battleship.Position, battleship.Orientation));
        // Horizontal at (9,6), it fills row 9 from column 6 to column 9. Turning about its first
        // cell would run down to row 12, so it is expected vertical from row 6.
        mode.ShipChangePosition(ShipType.Battleship, new CellPoint(9, 6));
        mode.ShipMaybeChangePosition(new CellPoint(9, 6));
        Assert.Equal((new CellPoint(6, 6), V), (battleship.Position, battleship.Orientation));

        // Vertical at (2,9), it covers rows 2 to 5. Turning about its second cell (3,9) would
        // reach column 11, so only the new orientation and staying on the board are checked.
        mode.ShipChangePosition(ShipType.Battleship, new CellPoint(2, 9));
        mode.ShipMaybeChangePosition(new CellPoint(3, 9));
        Assert.Equal(H, battleship.Orientation);
        AssertApartOnTheBoard(new[] { battleship });
    }

    [Fact]
    public void AnOverlapInvalidatesTheDeployUntilItIsGone()
    {
        Game.Begin();
        var cruiser = new Cruiser(new CellPoint(0, 0), H);
        var destroyer = new Destroyer(new CellPoint(0, 0), H);
        var ui = new FakeBoard();
        var mode = new DeployGameMode(ui, BoardSide.Left, new BaseShip[] { cruiser, destroyer }, true);
        cruiser.Orientation = H;
        destroyer.Orientation = V;
        // The cruiser across row 4, columns 4 to 6, and the destroyer down column 5, rows 3 and 4,
        // share (4,5), so the deploy is invalid.
        mode.ShipChangePosition(ShipType.Cruiser, new CellPoint(4, 4));
        mode.ShipChangePosition(ShipType.Destroyer, new CellPoint(3, 5));
        Assert.False(ui.Valid);
        // Clicking the destroyer's first cell turns it horizontal along row 3, which clears the
        // overlap. A second click turns it back, and the cruiser it overlaps is then drawn
        // Invalid.
        mode.ShipMaybeChangePosition(new CellPoint(3, 5));
        Assert.True(ui.Valid);
        Assert.DoesNotContain(ShipState.Invalid, ui.States.Values);
        mode.ShipMaybeChangePosition(new CellPoint(3, 5));
        Assert.False(ui.Valid);
        Assert.Equal(ShipState.Invalid, ui.States[ShipType.Cruiser]);
        // Redeploy places both ships apart, so the deploy is valid again.
        mode.Redeploy();
        Assert.True(ui.Valid);
        Assert.DoesNotContain(ShipState.Invalid, ui.States.Values);
        AssertApartOnTheBoard(mode.Ships);
    }

    [Fact]
    public void OnlyUnshotCellsOnTheBoardTakeAShotAndAShieldLeavesItsCellUnshot()
    {
        var info = NewMatch();
        var enemy = info[BoardSide.Right];
        var destroyer = new Destroyer(new CellPoint(0, 0), H);
        var cruiser = new Cruiser(new CellPoint(5, 5), V) { Shield = true };
        enemy.AddShip(destroyer);
        enemy.AddShip(cruiser);
        info.SetActivePlayer(BoardSide.Right);

        // The first shot hits the destroyer at (0,0). Repeating it is invalid, reports a ship of
        // type TypesCount and adds no hit.
        Assert.Equal(AttackResult.Hit, info.MakeShot(new CellPoint(0, 0)).Result);
        var again = info.MakeShot(new CellPoint(0, 0));
        Assert.Equal(AttackResult.InvalidShot, again.Result);
        Assert.Equal(ShipType.TypesCount, again.Ship.Type);
        Assert.Equal(1, destroyer.NumberOfHits);
        // Each of these cells lies one step outside the 10-by-10 board.
        var off = new List<CellPoint> { new CellPoint(-1, 0), new CellPoint(0, -1), new CellPoint(10, 0), new CellPoint(0, 10) };
        Assert.All(info.MakeMultiShot(off), result => Assert.Equal(AttackResult.InvalidShot, result.Key.Result));
        // Within one salvo, the second copy of (0,1) is invalid because the first copy already hit
        // it, and that first copy sinks the two-cell destroyer.
        var salvo = info.MakeMultiShot(new List<CellPoint> { new CellPoint(0, 1), new CellPoint(0, 1) });
        Assert.Equal(new[] { "Hit (0, 1)", "InvalidShot (0, 1)" }, Results(salvo));
        Assert.False(destroyer.Alive);

        // The shield takes the first shot as a ProtectedHit: the cell stays Clear and no hit is
        // counted.
        var deflected = info.MakeShot(new CellPoint(5, 5));
        Assert.Equal(AttackResult.ProtectedHit, deflected.Result);
        Assert.Same(cruiser, deflected.Ship);
        Assert.Equal(CellState.Clear, enemy.Board[5, 5]);
        Assert.Equal(0, cruiser.NumberOfHits);
        // The next shot at the shielded cell is a plain Hit, and the repeat in the same salvo is
        // invalid.
        Assert.Equal(new[] { "Hit (5, 5)", "InvalidShot (5, 5)" },
            Results(info.MakeMultiShot(new List<CellPoint> { new CellPoint(5, 5), new CellPoint(5, 5) })));
        Assert.False(info.IsFinished);
    }

    [Fact]
    public void AHiddenDecoyShowsAsItsShipUntilOpenedOrClosed()
    {
        var info = NewMatch();
        var lone = new DecoyShip(new CellPoint(0, 0), H);
        info[BoardSide.Left].AddShip(new Destroyer(new CellPoint(5, 5), H));
        info[BoardSide.Left].AddShip(lone);
        // With only a destroyer beside it, this decoy reports ShipType.Decoy.
        Assert.Equal(ShipType.Decoy, lone.Type);

        var enemy = info[BoardSide.Right];
        var cruiser = new Cruiser(new CellPoint(0, 0), H);
        var decoy = new DecoyShip(new CellPoint(2, 0), H);
        enemy.AddShip(cruiser);
        enemy.AddShip(new Destroyer(new CellPoint(6, 6), H));
        enemy.AddShip(decoy);
        // Until it is opened, the enemy decoy reports the cruiser's type when hit.
        Assert.Same(cruiser, decoy.MimicryShip);
        info.SetActivePlayer(BoardSide.Right);

        var onDecoy = info.MakeShot(new CellPoint(2, 0));
        Assert.Equal(AttackResult.Hit, onDecoy.Result);
        Assert.Same(decoy, onDecoy.Ship);
        Assert.Equal(ShipType.Cruiser, onDecoy.Ship.Type);
        // Hitting the real cruiser at (0,0) opens the decoy: the result also lists its hit cell
        // (2,0) as DecoyOpen, and the decoy now reports Decoy. A second cruiser hit adds nothing
        // about it.
        Assert.Equal(new[] { "Hit (0, 0)", "DecoyOpen (2, 0)" }, Results(info.MakeMultiShot(new List<CellPoint> { new CellPoint(0, 0) })));
        Assert.Equal(ShipType.Decoy, decoy.Type);
        Assert.Equal(new[] { "Hit (0, 1)" }, Results(info.MakeMultiShot(new List<CellPoint> { new CellPoint(0, 1) })));
        // Once all three decoy cells are hit, each of them gets DecoyClose. The match goes on
        // because real ships are still afloat.
        info.MakeShot(new CellPoint(2, 1));
        Assert.Equal(new[] { "Hit (2, 2)", "DecoyClose (2, 0)", "DecoyClose (2, 1)", "DecoyClose (2, 2)" },
            Results(info.MakeMultiShot(new List<CellPoint> { new CellPoint(2, 2) })));
        Assert.False(info.IsFinished);
    }

    [Fact]
    public void TheMatchEndsWhenEveryRealShipIsSunkWhateverDecoysFloat()
    {
        var info = NewMatch();
        var player = info[BoardSide.Left];
        player.AddShip(new Destroyer(new CellPoint(0, 0), H));
        player.AddShip(new ReinforcementCruiser(new CellPoint(2, 0), H));
        player.AddShip(new DecoyShip(new CellPoint(4, 0), H));
        info.SetActivePlayer(BoardSide.Left);

        // This salvo sinks the destroyer and hits the decoy once, while the reinforcement cruiser
        // still floats.
        info.MakeMultiShot(new List<CellPoint> { new CellPoint(0, 0), new CellPoint(0, 1), new CellPoint(4, 0) });
        Assert.False(player.GetLoseState());
        Assert.False(info.IsFinished);
        // Sinking the reinforcement cruiser loses the match for Left even though the decoy still
        // has unhit cells, so Right wins.
        info.MakeMultiShot(new List<CellPoint> { new CellPoint(2, 0), new CellPoint(2, 1), new CellPoint(2, 2) });
        Assert.True(player.GetLoseState());
        Assert.True(info.IsFinished);
        Assert.Same(info[BoardSide.Right], info.Winner);
    }

    /// <summary>
    /// The last argument is null where ModeTests' Match passes Game.Adapter. These tests drive
    /// GameInfo without Game.Begin.
    /// </summary>
    private static GameInfo NewMatch()
    {
        return new GameInfo(2, new List<BoardSide> { BoardSide.Left, BoardSide.Right }, 10, null);
    }

    /// <summary>
    /// Returns only the text printed after the mark, i.e. what the line produced before Send
    /// returned; anything printed later is not included.
    /// </summary>
    private static string Typed(string line)
    {
        var mark = Game.Printed().Length;
        Game.Send(line);
        return Game.Printed().Substring(mark);
    }

    /// <summary>
    /// Later lines for the same type overwrite earlier ones, so over the whole of Printed the
    /// latest drawing wins. The second printed number becomes the CellPoint's first argument, and
    /// true means Horizontal.
    /// </summary>
    private static Dictionary<string, BaseShip> Drawn(string printed, string board)
    {
        var fleet = new Dictionary<string, BaseShip>();
        foreach (Match line in SetShipLine.Matches(printed).Where(line => line.Groups[1].Value == board))
        {
            var ship = BaseShip.CreateInstance((ShipType)Enum.Parse(typeof(ShipType), line.Groups[2].Value));
            ship.Position = new CellPoint(int.Parse(line.Groups[4].Value), int.Parse(line.Groups[3].Value));
            ship.Orientation = line.Groups[5].Value == "true" ? H : V;
            fleet[line.Groups[2].Value] = ship;
        }
        return fleet;
    }

    /// <summary>
    /// Sorted "ClassName position orientation" strings, so two fleets compare equal whatever their
    /// order or object identity.
    /// </summary>
    private static string[] Layout(IEnumerable<BaseShip> fleet)
    {
        return fleet.Select(ship => ship.GetType().Name + " " + ship.Position + " " + ship.Orientation).OrderBy(text => text).ToArray();
    }

    /// <summary>
    /// Gives one "Result cell" string per entry, in the order the dictionary yields them.
    /// </summary>
    private static string[] Results(Dictionary<AttackInfo, CellPoint> results)
    {
        return results.Select(result => result.Key.Result + " " + result.Value).ToArray();
    }

    /// <summary>
    /// The bounds are fixed at 10 by 10 whatever the board. The Distinct count fails if any two
    /// ships share a cell.
    /// </summary>
    private static void AssertApartOnTheBoard(IEnumerable<BaseShip> fleet)
    {
        var cells = fleet.SelectMany(ship => ship.GetCells()).ToList();
        Assert.All(cells, cell => Assert.True(cell.Row >= 0 && cell.Row < 10 && cell.Column >= 0 && cell.Column < 10, cell + " is off the board"));
        Assert.Equal(cells.Count, cells.Distinct().Count());
    }

    /// <summary>
    /// Keeps only the last state drawn for each ship type and the last validity. It reports a
    /// 10-by-10 board and the classic mode, and ignores every other call.
    /// </summary>
    private sealed class FakeBoard : IUIGameBoard
    {
        public bool Valid;
        public readonly Dictionary<ShipType, ShipState> States = new Dictionary<ShipType, ShipState>();

        public void SetShip(ShipType kind, CellPoint position, ShipOrientation orientation, ShipState state, BoardSide board) { States[kind] = state; }
        public void SetDeployShipsMode(bool enabled) { }
        public CellPoint GetDimenstion() { return new CellPoint(10, 10); }
        public void ClearBoard(BoardSide board) { }
        public void SetDeployValidity(bool isValid) { Valid = isValid; }
        public void GameFinish(EndGameMovie.MatchResults matchResult) { }
        public void VisibilityAIShips(bool visibility) { }
        public GFxCamera.GameMode GetChoiceGameMode() { return GFxCamera.GameMode.Classic; }
    }
}
