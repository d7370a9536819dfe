/*
 * xUnit tests that play whole matches against the computer in classic, salvo and super-weapon
 * mode, and that drive the three AIs and single weapon states without the UI. The match tests seed
 * Unity's Random, click through menus with Game.Send and wait on the UI calls the game prints.
 * Clicks and pegs carry a cell as column then row, but aims carry it as row then column. The AI
 * tests give an AI a FakeSea that fires at a bare Player and records each turn's cells and weapon.
 * Match steps one IGameState coroutine against its own GameInfo while the running game supplies
 * the HUD and cut scenes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Drasanex.Battleship.AI;
using Drasanex.Battleship.GamePlay;
using Drasanex.Battleship.GamePlay.PlayingBoard;
using Drasanex.Battleship.GamePlay.Ships;
using Drasanex.Battleship.GamePlay.StateMachine;
using Drasanex.Battleship.GamePlay.StateMachine.Deploy;
using Drasanex.Battleship.GamePlay.StateMachine.SuperWeaponGame;
using Drasanex.Battleship.GamePlay.SuperWeapons;
using Drasanex.Battleship.UI.GamePlay;
using Xunit;
using static Drasanex.Battleship.UI.GamePlay.GamePlayHUD;

public class ModeTests
{
    /// <summary>
    /// The classic and super-weapon tips differ by one word. Results is the start of the match
    /// report line.
    /// </summary>
    private const string ClassicTip = "ShowTextUnderBoard(\"Click on aim, then press Fire\"";
    private const string SuperTip = "ShowTextUnderBoard(\"Click to aim, then press Fire\"";
    private const string Results = "UI/BattleReport.gfx root.SetMatchResults(";

    [Fact]
    public void ClassicMatchAgainstTheComputer()
    {
        Deploy("OnClassicGameButtonClick");
        Game.Send("OnOKButtonClick");
        Game.WaitFor(ClassicTip);
        var ships = Game.EnemyShipCells();
        // This is the first clear cell in row-major order that no enemy ship covers.
        var sea = OpenWater(ships).First();

        // A click on a new cell only moves aim 0 there, so aiming at a ship and then at sea leaves
        // the sea cell aimed.
        Click(ships[0]);
        Game.WaitFor(Aim(0, ships[0]));
        Click(sea);
        Game.WaitFor(Aim(0, sea));
        // Firing at sea plays the classic shot scene and puts a kind 0 peg there. The computer
        // then answers on the left board before the tip returns.
        Game.Send("OnFireButtonClick 0");
        Game.WaitFor("scene ClassicModeShot");
        Game.WaitFor(Peg(sea, 0));
        Game.WaitFor("leftBoard.ShowCrossAim(true, false,");
        Game.WaitFor(ClassicTip);

        // The second click on the shot cell fires, but the log shows InvalidShot and the turn
        // stays open with the aim on that cell.
        Click(sea);
        Click(sea);
        Game.WaitFor(ClassicTip);
        Game.WaitFor(Aim(0, sea));
        Assert.Contains("InvalidShot! Position: " + sea, Game.Logged());
        // One click aims and a second click on the aimed cell fires, leaving a kind 1 peg. After
        // each shot either the next tip or the match report appears, and the last ship cell brings
        // the report.
        foreach (var cell in ships)
        {
            Click(cell);
            Game.WaitFor(Aim(0, cell));
            Click(cell);
            Game.WaitFor(Peg(cell, 1));
            Game.WaitForAny(3000, ClassicTip, Results);
        }
        // The 17 ship cells plus the one miss give 18 pegs on the right. The computer answered
        // every shot but the last, which ended the match, so the left board has 17.
        Assert.Contains(Results + "true, 5, 5,", Game.Printed());
        Assert.Contains("rightBoard.SetShipStatus(\"AircraftCarrier\", \"sunk\"", Game.Printed());
        Assert.Equal(18, Count("rightBoard.AddPegMarker("));
        Assert.Equal(17, Count("leftBoard.AddPegMarker("));
        Assert.DoesNotContain("Exception", Game.Logged());
    }

    [Fact]
    public void SalvoMatchAgainstTheComputer()
    {
        Deploy("OnSalvoButtonClick");
        Game.Send("OnOKButtonClick");
        Game.WaitFor("ShowTextUnderBoard(\"Select 5 targets\"");
        // These are the cells of each enemy ship, in the order GameInfo holds the ships.
        var fleet = Game.Adapter.GameInfo[BoardSide.Right].Ships.Select(ship => ship.GetCells().ToArray()).ToArray();
        var sea = OpenWater(Game.EnemyShipCells()).Take(2).ToArray();
        // Aims go on the first cell of four ships, then a fifth on sea[0].
        for (int i = 0; i < 4; i++)
        {
            Click(fleet[i][0]);
        }
        Click(sea[0]);
        Game.WaitFor(Aim(AimId(sea[0]), sea[0]));
        // Clicking sea[0] again takes that aim off. Firing with four aims is expected to log
        // exactly one InvalidShot.
        Click(sea[0]);
        Game.WaitFor("rightBoard.ShowSingleAim(" + AimId(sea[0]) + ", false, ");
        Game.Send("OnFireButtonClick 0");
        Game.WaitFor("ShowTextUnderBoard(\"Select 5 targets\"");
        Assert.Single(Regex.Matches(Game.Logged(), "InvalidShot!"));
        Click(sea[1]);
        Game.WaitFor(Aim(AimId(sea[1]), sea[1]));
        // The new aim is dragged from sea[1] onto the last ship's first cell, so the salvo hits
        // there and sea[1] is never shot.
        Game.Send("OnSingleAimDragged " + AimId(sea[1]) + " " + fleet[4][0].Column + " " + fleet[4][0].Row);
        Game.Send("OnFireButtonClick 0");
        Game.WaitFor("scene SalvoModeShotX5");
        Game.WaitFor(Peg(fleet[4][0], 1));
        Assert.Equal(CellState.Clear, Game.Adapter.GameInfo[BoardSide.Right].Board[sea[1]]);
        Game.WaitFor("Enemy targeting - please stand by");
        Assert.True(Achievements.IsWeaponUnlocked(SuperWeapon.Reinforcement));
        Game.WaitFor("ShowTextUnderBoard(\"Select ");
        // The computer's salvo puts five pegs on the left board, one for each player ship still
        // afloat.
        Assert.Equal(5, Count("leftBoard.AddPegMarker("));

        // fleet[0][0] was hit in the last salvo. A salvo of that cell alone is invalid and the
        // turn stays open, and the click after it takes the aim off again.
        var spent = fleet[0][0];
        Salvo(new[] { spent });
        Game.WaitFor("ShowTextUnderBoard(\"Select ");
        Assert.Contains("InvalidShot! Position: " + spent, Game.Logged());
        Click(spent);
        Game.WaitFor("rightBoard.ShowSingleAim(" + AimId(spent) + ", false, ");
        // These are the ship cells not yet hit, i.e. all but each ship's first cell.
        var left = Game.EnemyShipCells().Except(fleet.Select(ship => ship[0])).ToList();
        while (left.Count > 0)
        {
            // The salvo size follows the player's ships afloat. It is read again each turn because
            // the computer may sink one. Unhit ship cells go first, and open water fills up the
            // rest of the salvo.
            var count = HelperBase.GetAliveShips(Game.Adapter, BoardSide.Left);
            Salvo(left.Concat(OpenWater(Game.EnemyShipCells())).Take(count));
            left = left.Skip(count).ToList();
            Game.WaitForAny(3000, "ShowTextUnderBoard(\"Select ", Results);
        }
        Assert.Contains(Results + "true, 5, 5,", Game.Printed());
        Assert.DoesNotContain("Exception", Game.Logged());
    }

    [Fact]
    public void SuperWeaponsMatchAgainstTheComputer()
    {
        try
        {
            // Slots 1 to 3 get SeaMine, Supernova and Decoy, and the debug click is sent before
            // Play.
            Deploy("OnSuperWeaponsButtonClick", "OnDebug1ButtonClick true", "OnPlayButtonClick",
                SuperWeapon.SeaMine, SuperWeapon.Supernova, SuperWeapon.Decoy);
            // Both fleets include a decoy: it is drawn on the left board and given a status on the
            // right.
            Assert.Contains("leftBoard.SetShip(\"Decoy\"", Game.Printed());
            Assert.Contains("rightBoard.SetShipStatus(\"Decoy\"", Game.Printed());
            Game.Send("OnOKButtonClick");
            Game.WaitFor(SuperTip);
            Assert.Contains("root.SetFireButtonState(1, true, 1, 4)", Game.Printed());
            Assert.Contains("root.SetFireButtonState(2, true, 1, 8)", Game.Printed());
            Assert.Contains("root.SetFireButtonState(3, true, 0, 0)", Game.Printed());

            // Button 2 can't be selected yet. After the debug click charges it, the same click
            // selects it.
            Game.Send("OnFireButtonClick 2");
            Game.Send("OnDebugButtonClick 2");
            Game.WaitFor("root.SetFireButtonState(2, true, 8, 8)");
            Assert.DoesNotContain("SetSelectedFireButton(2)", Game.Printed());
            Game.Send("OnFireButtonClick 2");
            Game.WaitFor("SetSelectedFireButton(2)");
            Game.WaitFor(SuperTip);
            var board = Game.Adapter.GameInfo[BoardSide.Right].Board;
            var carrier = board.Ships.First(ship => ship.Type == ShipType.AircraftCarrier).GetCells().ToArray();
            // The weapon on button 2, aimed at the carrier's middle cell, sinks the whole carrier
            // and leaves every one of its cells Hit.
            Click(carrier[2]);
            Game.WaitFor(AimAt(carrier[2]));
            Game.Send("OnFireButtonClick 2");
            Game.WaitFor("scene SupernovaSunkAircraftCarrier");
            Game.WaitFor("rightBoard.SetShipStatus(\"AircraftCarrier\", \"sunk\"");
            Assert.All(carrier, cell => Assert.Equal(CellState.Hit, board[cell]));
            Game.WaitFor("Enemy targeting - please stand by");
            Game.WaitFor(SuperTip);

            // The weapon on button 1 is fired on open water. It leaves a miss peg, and after the
            // computer's turn a mine is shown moving from that cell.
            var spot = OpenWater(Game.EnemyShipCells()).First();
            Game.Send("OnFireButtonClick 1");
            Game.WaitFor("SetSelectedFireButton(1)");
            Game.WaitFor(SuperTip);
            Click(spot);
            Game.WaitFor(AimAt(spot));
            Click(spot);
            Game.WaitFor(Peg(spot, 0));
            Game.WaitFor("Enemy targeting - please stand by");
            Game.WaitFor("rightBoard.ShowMineMigration(" + spot.Column + ", " + spot.Row + ", ");
            Game.WaitFor(SuperTip);

            // After debug button 3, a single shot at a clear cell off row 0 and column 0 is
            // expected to bring the match report.
            Game.Send("OnDebugButtonClick 3");
            var nuke = OpenWater(new CellPoint[0]).First(cell => cell.Row > 0 && cell.Column > 0);
            Click(nuke);
            Game.WaitFor(AimAt(nuke));
            Click(nuke);
            Game.WaitFor(Results + "true, 5, 5,");
            Assert.DoesNotContain("Exception", Game.Logged());
        }
        finally
        {
            // These static flags outlive the test. Resetting them in finally keeps them out of
            // later tests even when an assertion fails.
            SimpleShot.IsNuke = false;
            DeployGameState.UsePlayerWeaponForAi = false;
        }
    }

    [Fact]
    public void ClassicAIRetriesShieldsThenFollowsItsHits()
    {
        // The seed makes the AI's random last pick repeatable.
        UnityEngine.Random.InitState(3);
        var sea = new FakeSea();
        // The battleship lies across row 4, columns 3 to 6, and the shielded cruiser across row 8,
        // columns 0 to 2.
        sea.Enemy.AddShip(new Battleship(new CellPoint(4, 3), ShipOrientation.Horizontal));
        sea.Enemy.AddShip(new Cruiser(new CellPoint(8, 0), ShipOrientation.Horizontal) { Shield = true });
        var ai = new AIClassic(BoardSide.Left);
        ai.SetProvider(sea);
        // These results are handed to the AI as its own: (4,2) misses, (4,3) and (4,5) hit, and
        // (8,1) is a ProtectedHit that leaves the cell unshot.
        ai.MineMoveResult(sea.Enemy.MakeMultiShot(Cells(4, 2, 4, 3, 4, 5, 8, 1)));

        // Expected order: a retry of the shielded cell, then the gap (4,4) between the two hits,
        // then (4,6), which sinks the battleship, then one of the four neighbours of (8,1).
        Assert.Equal(Cells(8, 1), AITurn(ai, sea));
        Assert.Equal(Cells(4, 4), AITurn(ai, sea));
        Assert.Equal(Cells(4, 6), AITurn(ai, sea));
        Assert.Contains(AITurn(ai, sea).Single(), Cells(8, 0, 8, 2, 7, 1, 9, 1));
    }

    [Fact]
    public void SalvoAIFiresOneShotPerShipAfloatAroundItsHits()
    {
        UnityEngine.Random.InitState(3);
        var sea = new FakeSea();
        var destroyer = new Destroyer(new CellPoint(0, 0), ShipOrientation.Horizontal);
        // Three own ships give a three-shot salvo. The enemy battleship across row 5, columns 3 to
        // 6, is already hit at (5,5).
        sea.Own.AddShip(destroyer);
        sea.Own.AddShip(new Cruiser(new CellPoint(2, 0), ShipOrientation.Horizontal));
        sea.Own.AddShip(new Battleship(new CellPoint(4, 0), ShipOrientation.Horizontal));
        sea.Enemy.AddShip(new Battleship(new CellPoint(5, 3), ShipOrientation.Horizontal));
        var ai = new AISalvo(BoardSide.Left);
        ai.SetProvider(sea);
        ai.MineMoveResult(sea.Enemy.MakeMultiShot(Cells(5, 5)));

        var salvo = AITurn(ai, sea);
        Assert.Equal(3, salvo.Distinct().Count());
        // Every shot stays in row 5 or column 5, the lines through that hit.
        Assert.All(salvo, cell => Assert.True(cell.Row == 5 || cell.Column == 5));
        // Sinking the destroyer on the AI's own board leaves two ships, and so two shots.
        sea.Own.MakeMultiShot(destroyer.GetCells().ToList());
        Assert.Equal(2, AITurn(ai, sea).Distinct().Count());
    }

    [Fact]
    public void SuperAIFiresItsReadyWeaponsAndKeepsItsTorpedoOffItsFleet()
    {
        UnityEngine.Random.InitState(3);
        var sea = new FakeSea();
        var torpedo = new Torpedo();
        var frag = new FragBomb();
        var mine = new SeaMine();
        var nova = new Supernova();
        sea.Weapons.AddRange(new SuperWeaponBase[] { new SimpleShot(), frag, torpedo, mine, nova });
        // The own carrier covers row 0, columns 0 to 4, and the battleship row 1, columns 5 to 8,
        // so column 9 is the only column free of own ships. The weapon tests show a torpedo
        // running on into its own board, and here the torpedo is expected in column 9.
        sea.Own.AddShip(new AircraftCarrier(new CellPoint(0, 0), ShipOrientation.Horizontal));
        sea.Own.AddShip(new Battleship(new CellPoint(1, 5), ShipOrientation.Horizontal));
        var ai = new AISuper(BoardSide.Left);
        ai.SetProvider(sea);

        // On the first turn nothing is loaded: one plain shot is fired and Used stays null.
        Assert.Single(AITurn(ai, sea));
        Assert.Null(sea.Used);
        torpedo.ForcedLoad();
        Assert.All(AITurn(ai, sea), cell => Assert.Equal(9, cell.Column));
        Assert.Same(torpedo, sea.Used);
        frag.ForcedLoad();
        // The FragBomb strikes five cells.
        Assert.Equal(5, AITurn(ai, sea).Count);
        Assert.Same(frag, sea.Used);
        mine.ForcedLoad();
        AITurn(ai, sea);
        Assert.Same(mine, sea.Used);
        // FakeSea's Use calls have spent the torpedo, the frag and the mine.
        Assert.False(mine.Available || frag.Available || torpedo.Available);
        nova.ForcedLoad();
        var shows = sea.Shows;
        // With only the supernova ready, the AI fires one plain shot and shows its fake targets
        // once more. A reloaded FragBomb is then fired again.
        Assert.Single(AITurn(ai, sea));
        Assert.Null(sea.Used);
        Assert.Equal(shows + 1, sea.Shows);
        frag.ForcedLoad();
        Assert.Equal(5, AITurn(ai, sea).Count);
        Assert.Same(frag, sea.Used);
    }

    [Fact]
    public void WeaponsChargeAndStrikeByTheirRules()
    {
        // Deploy only starts a super-weapon game for the HUD and cut scenes; the strikes below run
        // on Match's own GameInfo.
        Deploy("OnSuperWeaponsButtonClick", "OnPlayButtonClick");
        var match = new Match();
        var enemy = match.GameInfo[BoardSide.Right].Board;
        var own = match.GameInfo[BoardSide.Left].Board;
        // The enemy cruiser lies down column 3, rows 5 to 7, and the enemy destroyer across row 0,
        // columns 8 and 9. The own destroyer lies down column 6, rows 2 and 3.
        match.GameInfo[BoardSide.Right].AddShip(new Cruiser(new CellPoint(5, 3), ShipOrientation.Vertical));
        match.GameInfo[BoardSide.Right].AddShip(new Destroyer(new CellPoint(0, 8), ShipOrientation.Horizontal));
        match.GameInfo[BoardSide.Left].AddShip(new Destroyer(new CellPoint(2, 6), ShipOrientation.Vertical));
        var sword = new SkySword();
        var left = new Amunition(new List<SuperWeaponBase> { new EmpShell(), sword });
        var right = new Amunition(new List<SuperWeaponBase> { new FragBomb(), new Shield() });
        var context = new SuperGameContext(new AISuper(BoardSide.Left), left, right);

        // The torpedo in column 3 misses rows 0 to 4, hits the cruiser at row 5 and stops, leaving
        // the own board untouched.
        match.Run(new PlayerTorpedoState(match, context, new CellPoint(9, 3), new Torpedo()));
        Assert.Equal("MMMMMHCCCC", Column(enemy, 3));
        Assert.Equal("CCCCCCCCCC", Column(own, 6));
        // No enemy ship stands in column 6, so every enemy cell there becomes Miss and the torpedo
        // runs on into the own board, missing rows 0 and 1 and hitting the destroyer at row 2.
        match.Run(new PlayerTorpedoState(match, context, new CellPoint(9, 6), new Torpedo()));
        Assert.Equal("MMMMMMMMMM", Column(enemy, 6));
        Assert.Equal("MMHCCCCCCC", Column(own, 6));

        // These cells around the mine's target are marked Miss before it moves.
        foreach (var cell in Cells(0, 5, 1, 5, 1, 7, 1, 8))
        {
            enemy[cell] = CellState.Miss;
        }
        // The mine at (0,6) is expected to move to (0,7) and leave that cell a Miss. On the next
        // MineState it should hit the destroyer at (0,8) and be gone.
        right.SetMine(new SeaMine { Target = new CellPoint(0, 6) });
        match.Run(new MineState(match, context, BoardSide.Left, BoardSide.Right));
        Assert.True(right.IsMine);
        Assert.Equal(new CellPoint(0, 7), right.GetLocationMine());
        Assert.Equal(CellState.Miss, enemy[0, 7]);
        match.Run(new MineState(match, context, BoardSide.Left, BoardSide.Right));
        Assert.False(right.IsMine);
        Assert.Equal(CellState.Hit, enemy[0, 8]);

        // Index 1 is the first listed weapon, since the cast below needs left[1] to be the
        // EmpShell. So right[1] is the FragBomb and right[2] the Shield. After six turns each, the
        // SkySword and the FragBomb are ready, and the EmpShell and the Shield are not.
        NextTurns(left, 6);
        NextTurns(right, 6);
        Assert.True(sword.Available && right[1].Available);
        Assert.False(left[1].Available || right[2].Available);
        // Once used, the sword is still not ready 20 turns later, while ForcedLoad makes it ready
        // at once.
        sword.Use();
        NextTurns(left, 20);
        Assert.False(sword.Available);
        sword.ForcedLoad();
        Assert.True(sword.Available);
        sword.Use();
        // After 26 turns the EmpShell is ready.
        Assert.True(left[1].Available);
        // The EMP shot at (9,0) leaves a Miss there. It unloads every right-side weapon and spends
        // the EmpShell, while left[0] stays ready.
        match.Run(new PlayerEMPShotState(match, context, new CellPoint(9, 0), (EmpShell)left[1]));
        Assert.All(right.Weapons, weapon => Assert.False(weapon.Available));
        Assert.True(left[0].Available);
        Assert.False(left[1].Available);
        Assert.Equal(CellState.Miss, enemy[9, 0]);
        Assert.DoesNotContain("Exception", Game.Logged());
    }

    [Fact]
    public void TorpedoSinkingThePlayersLastShipLosesTheMatch()
    {
        Deploy("OnSuperWeaponsButtonClick", "OnPlayButtonClick");
        var match = new Match();
        // Right's destroyer covers (0,0) and (0,1). Left's covers (4,5) and (4,6), with (4,6)
        // already hit.
        match.GameInfo[BoardSide.Right].AddShip(new Destroyer(new CellPoint(0, 0), ShipOrientation.Horizontal));
        match.GameInfo[BoardSide.Left].AddShip(new Destroyer(new CellPoint(4, 5), ShipOrientation.Horizontal));
        match.GameInfo[BoardSide.Left].MakeMultiShot(Cells(4, 6));
        var ammo = new Amunition(new List<SuperWeaponBase>());
        var context = new SuperGameContext(new AISuper(BoardSide.Left), ammo, ammo);
        // The torpedo down column 5 meets no Right ship and runs on into Left's board. There it
        // hits (4,5) and sinks Left's last ship, so Right wins. One empty Amunition serves both
        // sides.
        match.Run(new PlayerTorpedoState(match, context, new CellPoint(0, 5), new Torpedo()));
        Assert.True(match.GameInfo.IsFinished);
        Assert.Equal(BoardSide.Right, match.GameInfo.Winner.TypeBoard);
    }

    /// <summary>
    /// Starts a fresh game seeded at 7 and stores every SuperWeapon argument in slots 1, 2, 3 and
    /// on, in order. It then sends every string argument in order and returns once the deploy tip
    /// is printed. After the super-weapons button it waits for the selection screen before the next
    /// click.
    /// </summary>
    private static void Deploy(params object[] steps)
    {
        Game.Begin();
        UnityEngine.Random.InitState(7);
        var slot = 1;
        foreach (var weapon in steps.OfType<SuperWeapon>())
        {
            PlayerPreferences.SetInt("SuperWeapon" + slot++, (int)weapon);
        }
        foreach (var click in steps.OfType<string>())
        {
            Game.Send(click);
            if (click == "OnSuperWeaponsButtonClick")
            {
                Game.WaitFor("UI/WeaponSelectionScreen.gfx");
            }
        }
        Game.WaitFor("ShowTextUnderBoard(\"Click and drag");
    }

    /// <summary>
    /// Clicks go to the right board, column before row.
    /// </summary>
    private static void Click(CellPoint cell) => Game.Send("OnBoardMouseClick Right " + cell.Column + " " + cell.Row);

    /// <summary>
    /// Aim lines print the row before the column, unlike clicks and pegs.
    /// </summary>
    private static string AimAt(CellPoint cell) => ", true, " + cell.Row + ", " + cell.Column + ", ";

    private static string Aim(int id, CellPoint cell) => "rightBoard.ShowSingleAim(" + id + AimAt(cell);

    /// <summary>
    /// In these tests kind is 0 on open water and 1 on a ship cell.
    /// </summary>
    private static string Peg(CellPoint cell, int kind) => "rightBoard.AddPegMarker(" + cell.Column + ", " + cell.Row + ", " + kind + ",";

    /// <summary>
    /// The text is escaped so that parentheses match literally, and the count runs over everything
    /// printed.
    /// </summary>
    private static int Count(string text) => Regex.Matches(Game.Printed(), Regex.Escape(text)).Count;

    /// <summary>
    /// Returns the id of the latest aim shown at the cell. Last throws if there is none.
    /// </summary>
    private static int AimId(CellPoint cell)
    {
        var line = Game.Printed().Split('\n').Last(text => text.Contains("rightBoard.ShowSingleAim(") && text.Contains(AimAt(cell)));
        return int.Parse(Regex.Match(line, @"ShowSingleAim\((\d+)").Groups[1].Value);
    }

    /// <summary>
    /// Aims at each cell in turn, waiting for its aim to show, then fires.
    /// </summary>
    private static void Salvo(IEnumerable<CellPoint> cells)
    {
        foreach (var cell in cells)
        {
            Click(cell);
            Game.WaitFor(AimAt(cell));
        }
        Game.Send("OnFireButtonClick 0");
    }

    /// <summary>
    /// Yields the clear cells of the right board in row-major order, skipping the given ship cells.
    /// </summary>
    private static IEnumerable<CellPoint> OpenWater(CellPoint[] ships)
    {
        var board = Game.Adapter.GameInfo[BoardSide.Right].Board;
        return Cells(Enumerable.Range(0, 100).SelectMany(i => new[] { i / 10, i % 10 }).ToArray())
            .Where(cell => !ships.Contains(cell) && board[cell] == CellState.Clear);
    }

    /// <summary>
    /// The numbers are read as pairs, e.g. Cells(4, 2, 8, 1) gives (4,2) and (8,1). An odd last
    /// number is dropped.
    /// </summary>
    private static List<CellPoint> Cells(params int[] rowsAndColumns) => Enumerable.Range(0, rowsAndColumns.Length / 2)
        .Select(i => new CellPoint(rowsAndColumns[2 * i], rowsAndColumns[2 * i + 1])).ToList();

    /// <summary>
    /// Gives one letter per row from 0 to 9, picked from "UCMH" by the cell's CellState value.
    /// </summary>
    private static string Column(Board board, int column) =>
        new string(Enumerable.Range(0, 10).Select(row => "UCMH"[(int)board[row, column]]).ToArray());

    private static void NextTurns(Amunition ammo, int count)
    {
        for (int turn = 0; turn < count; turn++)
        {
            ammo.NextTurn();
        }
    }

    /// <summary>
    /// Runs the AI's whole turn synchronously and returns the cells it fired last. A turn that
    /// fires nothing returns the previous turn's cells, or throws if there is none.
    /// </summary>
    private static List<CellPoint> AITurn(AIBase ai, FakeSea sea)
    {
        var turn = ai.MakeShot();
        while (turn.MoveNext())
        {
        }
        return sea.Shots.Last();
    }

    /// <summary>
    /// Both Shot overloads fire at Enemy through MakeMultiShot. Each turn's cells are recorded in
    /// Shots, and the weapon used, or null for a plain shot, in Used. Fake-target shows are
    /// counted, and every returned coroutine ends at once.
    /// </summary>
    private class FakeSea : IAISupeWeaponLogicProvider
    {
        public readonly Player Enemy = new Player(10, BoardSide.Left);
        public readonly Player Own = new Player(10, BoardSide.Right);
        public readonly List<SuperWeaponBase> Weapons = new List<SuperWeaponBase>();
        public readonly List<List<CellPoint>> Shots = new List<List<CellPoint>>();
        public ISuperWeapon Used;
        public int Shows;

        public IEnumerator Shot(Dictionary<AttackInfo, CellPoint> results, IEnumerable<CellPoint> targets)
        {
            Used = null;
            return Fire(results, targets.ToList());
        }

        public IEnumerator Shot(Dictionary<AttackInfo, CellPoint> results, ISuperWeapon weapon, CellPoint target)
        {
            // Calling Use here is what spends the weapon, so Available drops after the AI fires
            // it.
            Used = weapon;
            ((SuperWeaponBase)weapon).Use();
            return Fire(results, weapon.GetAttackArea(target, Enemy.Board.BoundsChecking));
        }

        private IEnumerator Fire(Dictionary<AttackInfo, CellPoint> results, List<CellPoint> cells)
        {
            Shots.Add(cells);
            Enemy.MakeMultiShot(cells).ToList().ForEach(pair => results.Add(pair.Key, pair.Value));
            return new object[0].GetEnumerator();
        }

        public IEnumerator ShowAIFakeTargets(IEnumerable<CellPoint> cells, BoardSide board)
        {
            Shows++;
            return new object[0].GetEnumerator();
        }

        public IEnumerator ShowAIFakeTargets(IEnumerable<CellPoint> cells, BoardSide board, ISuperWeapon weapon) =>
            ShowAIFakeTargets(cells, board);

        /// <summary>
        /// Left answers with Enemy, the board the AI shoots at, and any other side with Own.
        /// </summary>
        public IReadOnlyBoard GetBoard(BoardSide board) => board == BoardSide.Left ? Enemy.Board : Own.Board;

        public int GetNumbersAliveShip(BoardSide board) => (board == BoardSide.Left ? Enemy : Own).Ships.Count(ship => ship.Alive);

        public IEnumerable<ISuperWeapon> GetAIWeapons() => Weapons;
    }

    private class Match : IResourcesProvider
    {
        public Match()
        {
            // GameInfo is tied to the running game's adapter, with Right active, so shots land on
            // Right's board.
            GameInfo = new GameInfo(2, new List<BoardSide> { BoardSide.Left, BoardSide.Right }, 10, Game.Adapter);
            GameInfo.SetActivePlayer(BoardSide.Right);
        }

        public GamePlayHUD GameHUD => Game.Adapter.GameHUD;
        public ICutSceneManager CutSceneManager => Game.Adapter.CutSceneManager;
        public GameInfo GameInfo { get; }
        public IUIGameBoard UIBoard => Game.Adapter;

        /// <summary>
        /// Steps the state's coroutine to its end, calling Game.Step between moves.
        /// </summary>
        public void Run(IGameState state)
        {
            var work = state.DoWork();
            while (work.MoveNext())
            {
                Game.Step();
            }
        }
    }
}
