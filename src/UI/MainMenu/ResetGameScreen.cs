/*
 * Confirmation screen for a game reset. Yes calls PlayerPreferences.DropPreferences and No leaves
 * the preferences as they are; both then return to the settings screen.
 */
using System;
using UnityEngine;
using Scaleform;
using Scaleform.GFx;

namespace Drasanex.Battleship.UI.MainMenu
{
	public class ResetGameScreen : BaseScreen
	{
		public const String ScreenName = "ResetGameScreen";
		const string SwfFileName = "UI/ResetGameScreen.gfx";
		
		public ResetGameScreen(SFManager sfmgr, GFxCamera gfxCamera)
			: base(sfmgr, gfxCamera.CreateMovieCreationParams(SwfFileName), gfxCamera)
		{}
		
		protected override void Init()
		{}
		
		public void OnYesButtonClick()
		{
			AudioManager.PlaySound(UIActionFileNames.Button_Press1_1);
			// There is no further confirmation: the drop runs as soon as Yes is pressed, before
			// navigation.
			PlayerPreferences.DropPreferences();
			GotoScreen(SettingsScreen.ScreenName);
		}
		
		public void OnNoButtonClick()
		{
			AudioManager.PlaySound(UIActionFileNames.Button_Press1_1);
			GotoScreen(SettingsScreen.ScreenName);
		}
	}
}
