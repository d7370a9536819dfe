/*
 * Hub screen whose buttons each play the press sound and then switch to the main, help, about,
 * license, privacy policy or terms of service screen through the base class's hide-animation
 * handshake.
 */
using Drasanex.Battleship.GamePlay;
using UnityEngine;

namespace Drasanex.Battleship.UI.MainMenu
{
	public class HelpAndAboutScreen : BaseScreen
	{
		public const string ScreenName = "HelpAndAboutScreen";
		private const string SwfFileName = "UI/HelpAndAboutScreen.gfx";
		
		public HelpAndAboutScreen(Scaleform.SFManager sfmgr, GFxCamera gfxCamera)
			: base(sfmgr, gfxCamera.CreateMovieCreationParams(HelpAndAboutScreen.SwfFileName), gfxCamera) { }
		
		/// <summary>
		/// Nothing to set up, since this movie needs no data pushed from code.
		/// </summary>
		protected override void Init() { }
		
		public void OnBackButtonClick()
		{
			AudioManager.PlaySound(UIActionFileNames.Button_Press1_1);
			
			GotoScreen(MainScreen.ScreenName);
		}

		public void OnHelpButtonClick()
		{
			AudioManager.PlaySound(UIActionFileNames.Button_Press1_1);
			
			// GotoScreen only records the target; the switch happens when the movie reports that
			// its close animation has finished.
			GotoScreen(HelpScreen.ScreenName);
		}

		public void OnAboutButtonClick()
		{
			AudioManager.PlaySound(UIActionFileNames.Button_Press1_1);
			
			GotoScreen(AboutScreen.ScreenName);
		}

		public void OnEALicenseAgreementButtonClick()
		{
			AudioManager.PlaySound(UIActionFileNames.Button_Press1_1);
			
			GotoScreen(EALicenseAgreementScreen.ScreenName);
		}

		public void OnPrivacyPolicyButtonClick()
		{
			AudioManager.PlaySound(UIActionFileNames.Button_Press1_1);
			
			GotoScreen(PrivacyPolicyScreen.ScreenName);
		}

		public void OnTermsOfServiceButtonClick()
		{
			AudioManager.PlaySound(UIActionFileNames.Button_Press1_1);
			
			GotoScreen(TermsOfServiceScreen.ScreenName);
		}
	}
}
