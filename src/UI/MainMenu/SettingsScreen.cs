/*
 * Mirrors stored player preferences in the settings movie and writes changes back. Init copies the
 * sound, hidden-targets, cutscene and full-screen flags and the player name into the movie's
 * widgets and subscribes to full-screen changes. Each handler then updates PlayerPreferences. Most
 * toggle handlers flip the stored value rather than reading the widget, so they rely on Init
 * having set the widget and the preference to the same state.
 */
using System;
using UnityEngine;
using Scaleform;
using Scaleform.GFx;

namespace Drasanex.Battleship.UI.MainMenu
{
	public class SettingsScreen : BaseScreen
	{
		public const String ScreenName = "SettingsScreen";
		const string SwfFileName = "UI/SettingsScreen.gfx";
		
		public SettingsScreen(SFManager sfmgr, GFxCamera gfxCamera)
			: base(sfmgr, gfxCamera.CreateMovieCreationParams(SwfFileName), gfxCamera)
		{
		} 

		protected override void Init()
		{
			// The widgets are found through nested movie members by name, so renaming a member in
			// the movie breaks these lookups.
			Value settingsScreenRight = movie.GetMember("buttonsSettingsScreenRight");
			Value buttonHideTargets = settingsScreenRight.GetMember("buttonHideTargets");
			Value buttonShowCutscenes = settingsScreenRight.GetMember("buttonShowCutscenes");
			Value buttonSounds = settingsScreenRight.GetMember("buttonSounds");
			Value buttonFullScreen = settingsScreenRight.GetMember("buttonFullScreen");
			Value txtPlayerName = movie.GetMember("inputPlayerNameSettings")
				.GetMember("inputPlayer")
					.GetMember("textField");
			buttonSounds.SetMember("selected", PlayerPreferences.GetBool("SoundsIsOn"));
			buttonHideTargets.SetMember("selected", PlayerPreferences.GetBool("HiddenTargets"));
			buttonShowCutscenes.SetMember("selected", PlayerPreferences.GetBool("CutscenesIsOn"));
			buttonFullScreen.SetMember("selected", PlayerPreferences.GetBool("FullScreenMode"));
			txtPlayerName.SetMember("text", PlayerPreferences.GetString("PlayerName"));
			
			// Keeps the full-screen button in step when the mode changes from outside this screen.
			ScreenNotification.FullScreenChange += ScreenNotificationFullScreenChange;
		}
		
		/// <summary>
		/// Re-reads the preference rather than anything in the event, so the button shows whatever
		/// FullScreenMode holds when the event fires.
		/// </summary>
		void ScreenNotificationFullScreenChange(object sender, EventArgs e)
		{
			Value settingsScreenRight = movie.GetMember("buttonsSettingsScreenRight");
			Value buttonFullScreen = settingsScreenRight.GetMember("buttonFullScreen");
			buttonFullScreen.SetMember("selected", PlayerPreferences.GetBool("FullScreenMode"));
		}

		public void OnSoundsButtonClick()
		{
			AudioManager.PlaySound(UIActionFileNames.Button_Press1_1);
			// Negates the stored flag, so SoundsIsOn true becomes false; the widget's own state is
			// not consulted.
			PlayerPreferences.SetBool("SoundsIsOn", !PlayerPreferences.GetBool("SoundsIsOn"));
		}
		
		public void OnHideTargetsButtonClick()
		{
			AudioManager.PlaySound(UIActionFileNames.Button_Press1_1);
			PlayerPreferences.SetBool("HiddenTargets", !PlayerPreferences.GetBool("HiddenTargets"));
		}
		
		public void OnShowCutscenesButtonClick()
		{
			AudioManager.PlaySound(UIActionFileNames.Button_Press1_1);
			PlayerPreferences.SetBool("CutscenesIsOn", !PlayerPreferences.GetBool("CutscenesIsOn"));
		}
		
		public void OnGameResetButtonClick()
		{
			AudioManager.PlaySound(UIActionFileNames.Button_Press1_1);
			GotoScreen(ResetGameScreen.ScreenName);
		}
		
		/// <summary>
		/// Stores the name exactly as passed on every call, with no trimming or empty check.
		/// </summary>
		public void PlayerNameChangeCalls(string name)
		{
			PlayerPreferences.SetString("PlayerName", name);
		}
		
		public void OnBackButtonClick()
		{
			AudioManager.PlaySound(UIActionFileNames.Button_Press1_1);
			GotoScreen(MainScreen.ScreenName);
		}

		/// <summary>
		/// Unlike the other toggles, this takes the new state from the widget and stores it as
		/// given, then reloads this same screen.
		/// </summary>
		public void OnFullScreenButtonClick(bool selected)
		{
			AudioManager.PlaySound(UIActionFileNames.Button_Press1_1);
			PlayerPreferences.SetBool("FullScreenMode", selected);
			GotoScreen(ScreenName);
		}
	}
}
