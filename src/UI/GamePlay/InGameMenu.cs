/*
 * Drives the in-game pause menu movie. Init caches three toggle buttons from the movie's buttons
 * member and seeds their selected state from player preferences. Each toggle click then writes
 * that button's current state back under its preference key. Closing the menu reaches the caller
 * only when the hide animation finishes, which plays a press sound and raises the back-to-game
 * callback, while quitting loads the main menu level instead. A full-screen change notification
 * re-reads the full-screen preference so the button keeps matching it.
 */
using System;
using Scaleform.GFx;

namespace Drasanex.Battleship.UI.GamePlay
{
	public class InGameMenu : GFxMovie
	{
		/// <summary>
		/// Raised with this menu as sender once the hide animation completes; it may be null, in
		/// which case closing only plays the sound.
		/// </summary>
		private EventHandler backToGameCallback;
		/// <summary>
		/// These button values are assigned only in Init, so the click and full-screen handlers
		/// depend on Init having run first.
		/// </summary>
		private Value btnSounds;
		private Value btnCutscenes;
		private Value btnFullScreen;

		public InGameMenu(Scaleform.SFManager sfmgr, Scaleform.SFMovieCreationParams creationParams, GFxCamera gfxCamera, EventHandler newBackToGameCallback)
			: base(sfmgr, creationParams, gfxCamera)
		{
			backToGameCallback = newBackToGameCallback;
		}
		
		public void OnHideAnimationComplete()
		{
			OnBackGameToCallback();
		}

		public void OnSoundsButtonClick()
		{
			AudioManager.PlaySound(UIActionFileNames.Button_Press1_1);
			bool isSelected = btnSounds.GetMember("selected").GetBool();
			PlayerPreferences.SetBool("SoundsIsOn", isSelected);
		}
		
		public void OnCutscenesButtonClick()
		{
			AudioManager.PlaySound(UIActionFileNames.Button_Press1_1);
			bool isSelected = btnCutscenes.GetMember("selected").GetBool();
			PlayerPreferences.SetBool("CutscenesIsOn", isSelected);
		}
		
		public void OnFullScreenButtonClick()
		{
			AudioManager.PlaySound(UIActionFileNames.Button_Press1_1);
			bool isSelected = btnFullScreen.GetMember("selected").GetBool();
			PlayerPreferences.SetBool("FullScreenMode", isSelected);
		}

		public void OnQuitToMenuButtonClick()
		{
			AudioManager.PlaySound(UIActionFileNames.Button_Press1_1);
			LevelLoader.Instance.Load(GameLevels.MainMenu, false);
		}

		private void OnBackGameToCallback()
		{
			AudioManager.PlaySound(UIActionFileNames.Button_Press1_1);
			
			if (this.backToGameCallback != null)
			{
				this.backToGameCallback(this, new EventArgs());
			}
		}
		
		public void OnPopupOpen()
		{
			AudioManager.PlaySound(UIActionFileNames.Menu_Slide_In1_1);
		}
		
		public void OnPopupHide()
		{
			AudioManager.PlaySound(UIActionFileNames.Menu_Slide_Out1_1);
		}

        protected override void Init()
        {
            Value buttons = movie.GetMember("buttons");
            btnSounds = buttons.GetMember("btnSounds");
            btnCutscenes = buttons.GetMember("btnCutscenes");
            btnFullScreen = buttons.GetMember("btnFullScreen");

            btnSounds.SetMember("selected", PlayerPreferences.GetBool("SoundsIsOn"));
            btnCutscenes.SetMember("selected", PlayerPreferences.GetBool("CutscenesIsOn"));
            btnFullScreen.SetMember("selected", PlayerPreferences.GetBool("FullScreenMode"));

            ScreenNotification.FullScreenChange += ScreenNotificationFullScreenChange;
        }

        void ScreenNotificationFullScreenChange(object sender, EventArgs e)
        {
            btnFullScreen.SetMember("selected", PlayerPreferences.GetBool("FullScreenMode"));
        }
    }
}
