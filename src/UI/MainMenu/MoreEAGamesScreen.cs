/*
 * Text screen that shows a fixed literal string under the INFORMATION header; layout, display and
 * the back button come from TextOutputScreen.
 */
using System;
using UnityEngine;
using Scaleform;
using Scaleform.GFx;

namespace Drasanex.Battleship.UI.MainMenu
{
	public class MoreEAGamesScreen : TextOutputScreen
	{
		public const String ScreenName = "MoreEAGamesScreen";
		
		public MoreEAGamesScreen(SFManager sfmgr, GFxCamera gfxCamera)
			: base(sfmgr, gfxCamera)
		{}
		
		protected override string GetScreenHeader()
		{
			return "INFORMATION";
		}
		
		protected override string GetScreenText()
		{
			return "MoreEAGamesScreen text";
		}
	}
}
