/*
 * Shows the help text on the shared text-output screen, with the player's rank name and stored
 * player name filled into the page before display. TextOutputScreen's Init calls GetScreenHeader
 * and GetScreenText, so the text is built each time the screen initialises and uses the rank and
 * name current at that moment.
 */
using System;

using UnityEngine;
using Scaleform;
using Scaleform.GFx;
using Drasanex.Battleship.GamePlay;

namespace Drasanex.Battleship.UI.MainMenu
{
	/// <summary>
	/// Only the header and page text differ from the other text screens; loading, display and the
	/// back button come from TextOutputScreen.
	/// </summary>
	public class HelpScreen : TextOutputScreen
	{
		public const string HelpTittle = "WELCOME";
		/// <summary>
		/// Format template: {0} receives the rank name and {1} the player name in GetScreenText.
		/// Because the whole text goes through String.Format, any literal brace added here must be
		/// doubled ({{ or }}), or the call throws FormatException.
		/// </summary>
		public const string HelpPage =
@"Welcome to BATTLESHIP, {0} {1}!  The aim of the game is to defeat your opponent by finding and sinking their fleet before they find and sink yours.

Keep playing and sinking ships to rank-up and unlock new superweapons!

CLASSIC
Take turns firing single shots at your opponent's fleet until their entire fleet has been sunk. The player with ships still afloat at the end of a game is the winner.


SALVO
Similar to classic mode, but each player can fire as many shots as they have ships remaining. For example, if you have three ships afloat, you can fire three shots in one turn.


SUPERWEAPONS
Similar to classic mode, except this mode includes powerful super weapons each with their own unique abilities. Sink ships in the single player game modes to advance in rank and unlock more superweapons.

HIDDEN TARGETS FEATURE

This feature removes the opponent ship outlines from your targeting screen, making it harder to determine which ships you've hit. Hidden targets is available for classic and salvo modes, and is toggled on/off in the settings screen.

FLEET DEPLOYMENT SCREEN

Use this screen to position the ships in your fleet.  Move your ships by dragging and dropping them.  Click on a ship to rotate it 90 degrees.  Overlapping ships are not allowed!  Click <REDEPLOY> to randomly arrange ships.  Click <OK> to enter battle, or <BACK> for the previous screen.

TARGETING SCREEN

Use this screen to launch attacks on your opponent and record hits and misses.

In classic mode, you click a grid square to target it and then click the weapon button at the top of the screen to fire. You can also double-click the grid square to fire.

In salvo mode, you can click as many grid squares as you have ships remaining. After selecting a number of squares, you can also drag the targets around to adjust their positions, and then click the weapon button at the top of the screen to fire all of them.

In superweapons mode, you begin the game by selecting up to three superweapons to use in that session. New weapons are unlocked in time. Once in the game, click on a grid square to target it and then select a weapon from the top of the screen.

- Gray weapon buttons are not ready to be used yet, as indicated by the progress bar in the button.
- Blue weapon buttons are ready to be used, but not yet selected.
- Red weapon buttons are the weapon you have selected to use.

When you click a red button the second time, the weapon is fired, you can also double-click the grid to fire the active weapon.

HITS AND MISSES

After a shot is fired, you will see either a white peg or red peg land in the grid square you targeted. A white peg shows a miss while the red peg shows a hit. The ship outlines at the bottom of the screen indicate which enemy ships have been hit, and how many times they have been hit.

- Blue ships are undamaged.
- Red ships are damaged.
- Shaded ships are sunk.


MENU

Click the Menu button to pause the game and for other options.

BATTLE REPORT

At the end of a game, you will see a report giving details of the battle, promotions and any unlocked weapons. You can also page through to see the final state of both yours and your opponents fleets.";

		/// <summary>
		/// Page bodies, joined in array order into one format template; it holds only HelpPage.
		/// </summary>
		private string[] pages;
		
		public const String ScreenName = "HelpScreen";
		
		public HelpScreen(SFManager sfmgr, GFxCamera gfxCamera)
			: base(sfmgr, gfxCamera)
		{
			pages = new string[] { HelpPage };
		}
		
		protected override string GetScreenHeader()
		{
			return "HELP";
		}
		
		protected override string GetScreenText()
		{
			// Pages are concatenated with no separator, so a further page must carry its own
			// leading line breaks. Formatting runs once on the joined text, so the placeholders
			// may sit in any page.
			string pageContent = string.Empty;
			foreach (string pagePart in pages)
			{
				pageContent += pagePart;
			}
			// With the single page the template equals HelpPage, so rank "Ensign" and name
			// "Player1" produce "Welcome to BATTLESHIP, Ensign Player1!".
			return String.Format(pageContent, Achievements.GetPlayerRankName(),
			                     PlayerPreferences.GetString("PlayerName"));
		}
	}
}
