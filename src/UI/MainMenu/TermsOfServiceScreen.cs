/*
 * Text screen that shows the text ReadTextFromResources returns for the key "TOS", under the
 * INFORMATION header; layout and the back button come from TextOutputScreen.
 */
using System;
using UnityEngine;
using Scaleform;
using Scaleform.GFx;

namespace Drasanex.Battleship.UI.MainMenu
{
	public class TermsOfServiceScreen : TextOutputScreen
	{
		public const String ScreenName = "TermsOfServiceScreen";
		
		public TermsOfServiceScreen(SFManager sfmgr, GFxCamera gfxCamera)
			: base(sfmgr, gfxCamera)
		{}
		
		protected override string GetScreenHeader()
		{
			return "INFORMATION";
		}
		
		protected override string GetScreenText()
		{
			return ReadTextFromResources("TOS");
		}
	}
}
