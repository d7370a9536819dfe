/*
 * Text screen that shows the text ReadTextFromResources returns for the key "Privacy policy",
 * under the INFORMATION header; display and the back button come from TextOutputScreen.
 */
using System;
using UnityEngine;
using Scaleform;
using Scaleform.GFx;

namespace Drasanex.Battleship.UI.MainMenu
{
	public class PrivacyPolicyScreen : TextOutputScreen
	{
		public const String ScreenName = "PrivacyPolicyScreen";
		
		public PrivacyPolicyScreen(SFManager sfmgr, GFxCamera gfxCamera)
			: base(sfmgr, gfxCamera)
		{}
		
		protected override string GetScreenHeader()
		{
			return "INFORMATION";
		}
		
		protected override string GetScreenText()
		{
			return ReadTextFromResources("Privacy policy");
		}
	}
}
