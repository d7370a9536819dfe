/*
 * Checks the player profile from end to end: the settings and in-game menu toggles, the reset
 * prompt, the help greeting, the super-weapon screen, and the rank and unlock rules kept by
 * Achievements. Each UI test starts with Game.Begin and drives the game by sending handler names
 * through Game.Send. It then waits on the printed trace for the property sets, calls, scenes and
 * sounds that the screens emit. Profile state lives in PlayerPreferences, so tests seed it before
 * opening a screen and read it back afterwards. The rank and unlock tests call Achievements
 * directly, building one match at a time through the Match helper.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Drasanex.Battleship.GamePlay;
using Drasanex.Battleship.GamePlay.Ships;
using Drasanex.Battleship.GamePlay.StateMachine.Deploy;
using Drasanex.Battleship.GamePlay.SuperWeapons;
using UnityEngine;
using Xunit;
using static Drasanex.Battleship.UI.GamePlay.GamePlayHUD;

public class ProfileTests
{
    /// <summary>
    /// These are prefixes of the trace lines written for properties and calls on each screen's
    /// root. The expected-text helpers append a path below them.
    /// </summary>
    private const string Settings = "UI/SettingsScreen.gfx root.";
    private const string Menu = "UI/InGameMenu.gfx root.buttons.";
    private const string Weapons = "UI/WeaponSelectionScreen.gfx root.";
    private const string Hud = "UI/GamePlay.gfx root.";
    /// <summary>
    /// Separator inside weapon descriptions. The backslash-n pairs are literal because text quoted
    /// in the trace shows its line breaks escaped.
    /// </summary>
    private const string Rule = "\\n------------------------------------------\\n";

    [Fact]
    public void SettingsScreenShowsKeepsAndAppliesEachToggle()
    {
        Game.Begin();
        Game.Send("OnSettingsButtonClick");
        // A fresh profile shows sounds and cutscenes on, hidden targets and full screen off, and
        // an empty player name.
        Game.WaitFor(SettingsShown(true, false, true, false, ""));
        Game.Send("OnSoundsButtonClick");
        // The sound toggle takes effect at once, before the screen closes, so the next button
        // press is already reported as muted.
        Assert.True(AudioManager.Mute);
        Game.Send("OnHideTargetsButtonClick");
        Game.WaitFor("sound Button_Press1_1 (muted)");
        Game.Send("OnShowCutscenesButtonClick");
        Game.Send("PlayerNameChangeCalls Nemo");
        Game.Send("OnFullScreenButtonClick true");
        // Full screen is applied and the screen plays its hide animation. The redraw that follows
        // must report all four toggles flipped and the typed name.
        Game.WaitFor(Settings + "buttonsSettingsScreenRight.buttonFullScreen.selected = true\n" + Settings + "PlayAnimation(\"hide\")");
        Assert.True(Screen.fullScreen);
        Game.WaitFor(SettingsShown(false, true, false, true, "Nemo"));
        Game.Send("OnSoundsButtonClick");
        Assert.False(AudioManager.Mute);
        Game.Send("OnBackButtonClick");
        Game.WaitFor("sound Menu_Slide_Out1_1\n");
        // Leaving the screen persists the name and the two gameplay toggles under these
        // PlayerPreferences keys.
        Assert.Equal("Nemo", PlayerPreferences.GetString("PlayerName"));
        Assert.True(PlayerPreferences.GetBool("HiddenTargets"));
        Assert.False(PlayerPreferences.GetBool("CutscenesIsOn"));
    }

    [Fact]
    public void HiddenTargetsHideTheTypeOfAShipHitButNotSunk()
    {
        Game.Begin();
        Game.Send("OnSettingsButtonClick");
        Game.WaitFor(SettingsShown(true, false, true, false, ""));
        Game.Send("OnHideTargetsButtonClick");
        Game.Send("OnBackButtonClick");
        Game.Step(3);
        Game.Send("OnClassicGameButtonClick");
        // Both boards receive the hidden-targets preference when the classic game starts.
        Game.WaitFor(Hud + "leftBoard.SetHiddenTargets(true)\n" + Hud + "rightBoard.SetHiddenTargets(true)");
        Game.WaitFor("ShowTextUnderBoard(\"Click and drag");
        Game.Send("OnOKButtonClick");
        // These are the enemy destroyer's cells in the order GetCells gives them. The first shot
        // only damages the ship and the second sinks it.
        var destroyer = Game.Adapter.GameInfo[BoardSide.Right].Ships.Single(ship => ship.Type == ShipType.Destroyer).GetCells().ToArray();
        // With hidden targets on, a damaging hit plays the generic hidden-ship scene instead of a
        // destroyer scene, while the sink scene still names the ship type.
        Assert.Equal(new[] { "ClassicModeShot", "HitOnHiddenShip" }, ScenesOfShot(destroyer[0]));
        Assert.Equal(new[] { "ClassicModeShot", "DestroyerSink" }, ScenesOfShot(destroyer[1]));
    }

    [Fact]
    public void InGameMenuShowsAndChangesTheTogglesAndCutscenesOffSkipsScenes()
    {
        Game.Begin();
        Game.Send("OnClassicGameButtonClick");
        Game.WaitFor("ShowTextUnderBoard(\"Click and drag");
        Game.Send("OnMenuButtonClick");
        Game.WaitFor(MenuShown(true, true, false));
        // Each click is preceded by setting the button's selected flag, which is the value the
        // handler is expected to apply. Here that turns sounds off.
        Game.Send("set root.buttons.btnSounds.selected false");
        Game.Send("OnSoundsButtonClick");
        Assert.True(AudioManager.Mute);
        Game.Send("set root.buttons.btnCutscenes.selected false");
        Game.Send("OnCutscenesButtonClick");
        Game.Send("set root.buttons.btnFullScreen.selected true");
        Game.Send("OnFullScreenButtonClick");
        Game.WaitFor("sound Button_Press1_1 (muted)\n" + Menu + "btnFullScreen.selected = true");
        Assert.True(Screen.fullScreen);
        // Closes the menu, then dismisses the deploy prompt to reach the first aiming turn.
        Game.Send("OnHideAnimationComplete");
        Game.Send("OnOKButtonClick");
        // Records the trace length before the turn, so only output from this shot is inspected.
        int from = Game.Printed().Length;
        Game.WaitFor("Click on aim, then press Fire");
        Fire(Game.EnemyShipCells()[0]);
        Game.WaitFor("Click on aim, then press Fire");
        var played = Game.Printed().Substring(from);
        Assert.Contains("sound Peg_Drop1_1 (muted)", played);
        // With cutscenes off, no scene line is printed for the shot. The leading newline restricts
        // the match to the start of a trace line.
        Assert.DoesNotContain("\nscene ", played);
        Game.Send("OnMenuButtonClick");
        // Reopening the menu shows the three values that were just set.
        Game.WaitFor(MenuShown(false, false, true));
    }

    [Fact]
    public void ResetYesGivesAFreshProfileAndNoKeepsIt()
    {
        Game.Begin();
        // Seeds a profile far from the defaults: 50 sinks (Commodore rank), SkySword unlocked and
        // placed in the first slot, a player name, sound off, and hidden targets and full screen
        // on.
        PlayerPreferences.SetInt("ShipsDestroyed", 50);
        PlayerPreferences.SetBool("UnlockedSkySword", true);
        PlayerPreferences.SetString("PlayerName", "Nemo");
        PlayerPreferences.SetBool("SoundsIsOn", false);
        PlayerPreferences.SetBool("HiddenTargets", true);
        PlayerPreferences.SetBool("FullScreenMode", true);
        PlayerPreferences.SetInt("SuperWeapon1", (int)SuperWeapon.SkySword);
        Game.Send("OnSettingsButtonClick");
        Game.WaitFor(SettingsShown(false, true, true, true, "Nemo"));
        Game.Send("OnGameResetButtonClick");
        Game.Step(3);
        // Declining the reset leaves every seeded value in place, including the mute.
        Game.Send("OnNoButtonClick");
        Game.WaitFor(SettingsShown(false, true, true, true, "Nemo"));
        Assert.Equal(Rank.Commodore, Achievements.GetPlayerRank());
        Assert.True(Achievements.IsWeaponUnlocked(SuperWeapon.SkySword));
        Assert.Equal((int)SuperWeapon.SkySword, PlayerPreferences.GetInt("SuperWeapon1"));
        Assert.True(AudioManager.Mute);
        Game.Send("OnGameResetButtonClick");
        Game.Step(3);
        // Accepting the reset wipes the profile. Rank, sink count and unlocks return to the start,
        // the slots go back to FragBomb, ChainGun and AirStrike, sound comes back on and full
        // screen goes off.
        Game.Send("OnYesButtonClick");
        Game.WaitFor(SettingsShown(true, false, true, false, ""));
        Assert.Equal(Rank.SubLieutenant, Achievements.GetPlayerRank());
        Assert.Equal(0, PlayerPreferences.GetInt("ShipsDestroyed"));
        Assert.False(Achievements.IsWeaponUnlocked(SuperWeapon.SkySword));
        Assert.Equal(new[] { SuperWeapon.FragBomb, SuperWeapon.ChainGun, SuperWeapon.AirStrike },
            new[] { 1, 2, 3 }.Select(slot => (SuperWeapon)PlayerPreferences.GetInt("SuperWeapon" + slot)));
        Assert.False(AudioManager.Mute);
        Assert.False(Screen.fullScreen);
    }

    [Fact]
    public void HelpWelcomesThePlayerByRankAndName()
    {
        Game.Begin();
        // With 30 sinks, the greeting puts the Captain rank before the player name.
        PlayerPreferences.SetInt("ShipsDestroyed", 30);
        PlayerPreferences.SetString("PlayerName", "Nemo");
        Game.Send("OnHelpAndAboutButtonClick");
        Game.Step(3);
        Game.Send("OnHelpButtonClick");
        Game.WaitFor("UI/TextOutputScreen.gfx root.SetText(\"Welcome to BATTLESHIP, Captain Nemo!  The aim");
    }

    [Fact]
    public void WeaponScreenShowsChargesDescriptionsUnlocksAndPlaysWithTheSlots()
    {
        Game.Begin();
        // Five sinks unlock Decoy and SeaMine but not Torpedo. The second slot holds Decoy and
        // hidden targets are on.
        PlayerPreferences.SetInt("ShipsDestroyed", 5);
        PlayerPreferences.SetInt("SuperWeapon2", (int)SuperWeapon.Decoy);
        PlayerPreferences.SetBool("HiddenTargets", true);
        Game.Send("OnSuperWeaponsButtonClick");
        // Charge data arrives as a single string of decal:value pairs joined by bars, in this
        // fixed order.
        Game.WaitFor(Weapons + "SetupChargeData(\"decal_frag:2|decal_skysword:2|decal_supernova:3|decal_mine:1|"
            + "decal_reinforcments:0|decal_superclusterbomb:4|decal_clusterbomb:3|decal_decoy:0|decal_shield:0|"
            + "decal_chaingun:3|decal_EMP:5|decal_airstrike:2|decal_torpedo:4|decal_standardfire:0\")");
        // The plain shell's description is shown first when the screen opens.
        Game.WaitFor(Weapons + "SetWeaponDescription(\"SHELL" + Rule
            + "Standard explosive shell, targeting a single sea-square\\n\\nCharge time: immediate\")");
        // Gives the disabled flag for each decal at five sinks. Each pair becomes one
        // SetDisableWeapon line; for example, frag:false becomes a call with decal_frag and false.
        var disabled = "frag:false skysword:true supernova:true mine:false reinforcments:true superclusterbomb:true clusterbomb:true "
            + "decoy:false shield:false chaingun:false EMP:true airstrike:false torpedo:true";
        Game.WaitFor(string.Join("\n", disabled.Split(' ')
            .Select(pair => Weapons + "SetDisableWeapon(\"decal_" + pair.Replace(":", "\", ") + ")")));
        // Slots one and three fall back to FragBomb and AirStrike, while slot two comes from the
        // seeded preference.
        Game.WaitFor(Weapons + "SetSelectedWeapons(\"decal_frag\", \"decal_decoy\", \"decal_airstrike\")");
        Game.Send("OnWeaponButtonClick decal_mine");
        // An unlocked weapon's description says what it was awarded for. A locked one, like the
        // torpedo next, says what unlocks it.
        Game.WaitFor(Weapons + "SetWeaponDescription(\"SEA MINE" + Rule + "Explosive mine drifts 1 sea-square per turn until it hits a ship"
            + "\\n\\nAwarded for sinking 5 enemy ships\\n\\nCharge time: rapid\")");
        Game.Send("OnWeaponButtonClick decal_torpedo");
        Game.WaitFor(Weapons + "SetWeaponDescription(\"TORPEDO" + Rule
            + "Long-range torpedo continues in straight line until impact - risk of friendly fire!"
            + "\\n\\nSink 10 ships to unlock\\n\\nCharge time: slow\")");
        // Slot indexes count from zero, so index 0 writes SuperWeapon1. Sending decal_nothing for
        // index 2 leaves SuperWeapon3 at AirStrike.
        Game.Send("OnWeaponChanged 0 decal_mine");
        Game.Send("OnWeaponChanged 2 decal_nothing");
        Assert.Equal((int)SuperWeapon.SeaMine, PlayerPreferences.GetInt("SuperWeapon1"));
        Assert.Equal((int)SuperWeapon.AirStrike, PlayerPreferences.GetInt("SuperWeapon3"));
        Game.Send("OnPlayButtonClick");
        // The chosen slots reach the three fire buttons, which are numbered from one.
        Game.WaitFor(Hud + "SetFireButtonDecal(1, \"decal_mine\")\n" + Hud + "SetFireButtonDecal(2, \"decal_decoy\")\n"
            + Hud + "SetFireButtonDecal(3, \"decal_airstrike\")");
        // The super-weapon game shows targets even though the HiddenTargets preference is on.
        Game.WaitFor(Hud + "leftBoard.SetHiddenTargets(false)\n" + Hud + "rightBoard.SetHiddenTargets(false)");
    }

    [Fact]
    public void MatchEndCountsSinksRaisesRankRewardsAndEnablesTheWeapon()
    {
        Game.Begin();
        PlayerPreferences.SetString("PlayerName", "Nemo");
        Game.Send("OnClassicGameButtonClick");
        Game.WaitFor("ShowTextUnderBoard(\"Click and drag");
        Game.Send("OnOKButtonClick");
        // Fires at every enemy ship cell, waiting for the player's turn before each shot.
        foreach (var cell in Game.EnemyShipCells())
        {
            Game.WaitFor("Click on aim, then press Fire");
            Fire(cell);
        }
        // The report gives the new rank together with the player name and awards Decoy, whose
        // one-sink threshold was just crossed.
        Game.WaitFor("UI/BattleReport.gfx root.SetMatchResults(true, 5, 5, \"Lieutenant Nemo\", 1, 5)\n"
            + "UI/BattleReport.gfx root.AddReward(\"decal_decoy\", \"Decoy\")");
        // The five sinks from this match are added to the lifetime count.
        Assert.Equal(5, PlayerPreferences.GetInt("ShipsDestroyed"));
        Game.Send("OnMenuButtonClick");
        Game.WaitFor("scene MainMenu");
        Game.Step(2);
        Game.Send("OnSuperWeaponsButtonClick");
        Game.WaitFor(Weapons + "SetupChargeData(");
        // Back from the main menu, the weapon screen reflects the new count: mine and decoy are
        // enabled and torpedo is still locked.
        Game.WaitFor(Weapons + "SetDisableWeapon(\"decal_mine\", false)");
        Game.WaitFor(Weapons + "SetDisableWeapon(\"decal_decoy\", false)");
        Game.WaitFor(Weapons + "SetDisableWeapon(\"decal_torpedo\", true)");
    }

    [Fact]
    public void RankFollowsTheLifetimeCount()
    {
        Game.Begin();
        // Each tuple holds a lifetime sink count, the rank it gives and the sinks still needed for
        // the next rank. At the top rank the remainder is zero.
        var steps = new[] { (0, Rank.SubLieutenant, 5), (4, Rank.SubLieutenant, 1), (5, Rank.Lieutenant, 5),
            (124, Rank.Admiral, 1), (125, Rank.AdmiralOfTheFlee, 0), (400, Rank.AdmiralOfTheFlee, 0) };
        foreach (var (sunk, rank, toNext) in steps)
        {
            PlayerPreferences.SetInt("ShipsDestroyed", sunk);
            Assert.Equal(rank, Achievements.GetPlayerRank());
            Assert.Equal(toNext, Achievements.GetShipToNextRank());
        }
        // The last count set was 400, so the display name is the top rank's.
        Assert.Equal("Admiral of the Fleet", Achievements.GetPlayerRankName());
        PlayerPreferences.SetInt("ShipsDestroyed", 4);
        // Starting from four sinks, one more reaches the Lieutenant threshold of five and flags a
        // new rank. Four more bring the count to nine, short of the next rank at ten, so no flag
        // is raised.
        Assert.True(Match(BoardSide.Right, 30, 1).NewRank);
        Assert.False(Match(BoardSide.Left, 30, 4).NewRank);
        // Both matches added their sinks whichever side won: 4 + 1 + 4 = 9.
        Assert.Equal(9, PlayerPreferences.GetInt("ShipsDestroyed"));
    }

    [Fact]
    public void WeaponsUnlockByTheLifetimeCount()
    {
        Game.Begin();
        // These are the weapons open on a fresh profile, in enum order.
        var open = Enum.GetValues(typeof(SuperWeapon)).Cast<SuperWeapon>().Where(Achievements.IsWeaponUnlocked);
        Assert.Equal(new[] { SuperWeapon.FragBomb, SuperWeapon.Shield, SuperWeapon.ChainGun, SuperWeapon.AirStrike, SuperWeapon.SimpleShot }, open);
        // Pairs each weapon with the sink count that unlocks it. The loop checks that one below
        // the count stays locked and that the exact count opens it.
        var counts = new[] { (SuperWeapon.Decoy, 1), (SuperWeapon.SeaMine, 5), (SuperWeapon.Torpedo, 10),
            (SuperWeapon.EmpShell, 15), (SuperWeapon.Supernova, 20), (SuperWeapon.WhiteStar, 30) };
        foreach (var (weapon, sunk) in counts)
        {
            PlayerPreferences.SetInt("ShipsDestroyed", sunk - 1);
            Assert.False(Achievements.IsWeaponUnlocked(weapon), weapon + " before " + sunk);
            PlayerPreferences.SetInt("ShipsDestroyed", sunk);
            Assert.True(Achievements.IsWeaponUnlocked(weapon), weapon + " at " + sunk);
        }
        PlayerPreferences.SetInt("ShipsDestroyed", 4);
        // From four sinks, six more reach ten and cross the SeaMine and Torpedo thresholds. Decoy,
        // already open at four, is not reported again.
        Assert.Equal(new[] { SuperWeapon.SeaMine, SuperWeapon.Torpedo }, Match(BoardSide.Right, 30, 6).UnlockedWeapons);
    }

    [Fact]
    public void SkySwordForAWinInTenTurnsOrLess()
    {
        Game.Begin();
        // Matches won by the right side count as losses, and a left-side win on turn 11 is one
        // turn too slow.
        var lost = Match(BoardSide.Right, 5, 0).UnlockedWeapons.Concat(Match(BoardSide.Left, 11, 5).UnlockedWeapons);
        Assert.DoesNotContain(SuperWeapon.SkySword, lost);
        Assert.False(Achievements.IsWeaponUnlocked(SuperWeapon.SkySword));
        // A left-side win on turn 10 unlocks SkySword.
        Assert.Contains(SuperWeapon.SkySword, Match(BoardSide.Left, 10, 5).UnlockedWeapons);
        Assert.True(Achievements.IsWeaponUnlocked(SuperWeapon.SkySword));
        // UnlockedWeapons lists only what a match newly opens, so a later quick win does not
        // report SkySword again.
        Assert.DoesNotContain(SuperWeapon.SkySword, Match(BoardSide.Left, 8, 5).UnlockedWeapons);
    }

    [Fact]
    public void CherryBombForAWinWithoutLosingAShip()
    {
        Game.Begin();
        // A win after a ship was sunk on the left board, and a loss, both leave CherryBomb locked.
        var lost = Match(BoardSide.Left, 20, 5, BoardSide.Left).UnlockedWeapons.Concat(Match(BoardSide.Right, 20, 2).UnlockedWeapons);
        Assert.DoesNotContain(SuperWeapon.CherryBomb, lost);
        Assert.False(Achievements.IsWeaponUnlocked(SuperWeapon.CherryBomb));
        // A sinking on the right board does not spoil the win.
        Assert.Contains(SuperWeapon.CherryBomb, Match(BoardSide.Left, 20, 5, BoardSide.Right).UnlockedWeapons);
        Assert.True(Achievements.IsWeaponUnlocked(SuperWeapon.CherryBomb));
    }

    [Fact]
    public void ReinforcementForFiveEnemyShipsHitInOneSalvo()
    {
        Game.Begin();
        var ships = DeployGameMode.GetStandartShips().ToList();
        var fourShips = new Achievements();
        // Gives five hit results covering only four distinct ships, because the first ship appears
        // twice, and expects no award.
        fourShips.PlayerAttackSalvo(ships.Take(4).Append(ships[0]).Select(ship => new AttackInfo(ship, AttackResult.Hit)).ToList());
        Assert.Empty(fourShips.UnlockedWeapons);
        Assert.False(Achievements.IsWeaponUnlocked(SuperWeapon.Reinforcement));
        Game.Send("OnSalvoButtonClick");
        Game.WaitFor("ShowTextUnderBoard(\"Click and drag");
        Game.Send("OnOKButtonClick");
        Game.WaitFor("Select 5 targets");
        // Selects the first cell of every enemy ship as the targets of a single salvo.
        foreach (var ship in Game.Adapter.GameInfo[BoardSide.Right].Ships)
        {
            var cell = ship.GetCells().First();
            Game.Send("OnBoardMouseClick Right " + cell.Column + " " + cell.Row);
        }
        Game.Send("OnFireButtonClick 0");
        Game.WaitFor("Enemy targeting");
        Assert.True(Achievements.IsWeaponUnlocked(SuperWeapon.Reinforcement));
        // The game's own Achievements lists the reinforcement as the only newly unlocked weapon.
        Assert.Equal(new[] { SuperWeapon.Reinforcement }, Game.Adapter.GameInfo.Achievements.UnlockedWeapons);
    }

    /// <summary>
    /// Builds the five trace lines the settings screen prints when it shows its state, in print
    /// order, as one contiguous block for WaitFor.
    /// </summary>
    private static string SettingsShown(bool sounds, bool hidden, bool cutscenes, bool fullScreen, string name)
    {
        var right = Settings + "buttonsSettingsScreenRight.";
        return string.Join("\n", right + "buttonSounds.selected = " + Text(sounds), right + "buttonHideTargets.selected = " + Text(hidden),
            right + "buttonShowCutscenes.selected = " + Text(cutscenes), right + "buttonFullScreen.selected = " + Text(fullScreen),
            Settings + "inputPlayerNameSettings.inputPlayer.textField.text = \"" + name + "\"");
    }

    /// <summary>
    /// bool.ToString gives True or False, but the trace prints the values in lowercase.
    /// </summary>
    private static string Text(bool value)
    {
        return value.ToString().ToLowerInvariant();
    }

    /// <summary>
    /// Builds the in-game menu's three toggle lines, in print order.
    /// </summary>
    private static string MenuShown(bool sounds, bool cutscenes, bool fullScreen)
    {
        return string.Join("\n", Menu + "btnSounds.selected = " + Text(sounds), Menu + "btnCutscenes.selected = " + Text(cutscenes),
            Menu + "btnFullScreen.selected = " + Text(fullScreen));
    }

    /// <summary>
    /// Plays one match on a fresh Achievements. An optional ship sinking on the given board is
    /// recorded first, so the match-over rules can see it. The match then ends with the given
    /// winner, turn and sink count.
    /// </summary>
    private static Achievements Match(BoardSide winner, int turn, int sunk, BoardSide? shipSunkOn = null)
    {
        var achievements = new Achievements();
        if (shipSunkOn.HasValue)
        {
            achievements.ShipSunk(shipSunkOn.Value, BaseShip.CreateInstance(ShipType.Cruiser), 4);
        }
        achievements.OnMatchOver(winner, turn, sunk);
        return achievements;
    }

    /// <summary>
    /// Aims at the cell on the enemy board, then presses the first fire button.
    /// </summary>
    private static void Fire(CellPoint cell)
    {
        Game.Send("OnBoardMouseClick Right " + cell.Column + " " + cell.Row);
        Game.Send("OnFireButtonClick 0");
    }

    /// <summary>
    /// Returns the scene names printed for one player shot, in the order they played.
    /// </summary>
    private static string[] ScenesOfShot(CellPoint cell)
    {
        Game.WaitFor("Click on aim, then press Fire");
        int from = Game.Printed().Length;
        Fire(cell);
        // The output is cut at the first Enemy targeting so that scenes from the enemy's turn are
        // excluded.
        Game.WaitFor("Enemy targeting");
        var shot = Game.Printed().Substring(from);
        shot = shot.Substring(0, shot.IndexOf("Enemy targeting", StringComparison.Ordinal));
        // Multiline anchors match each whole scene line, and the captured group is the scene name.
        return Regex.Matches(shot, "^scene (\\S+)$", RegexOptions.Multiline).Select(match => match.Groups[1].Value).ToArray();
    }
}
