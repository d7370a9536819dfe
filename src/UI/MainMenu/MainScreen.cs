/*
 * Drives the main menu. On Init it plays the main-menu scenes, and each button handler plays a
 * press sound and then either starts a game through the camera, switches to another screen by
 * name, opens a web page or quits.
 */
using System;
using UnityEngine;
using Scaleform;
using Scaleform.GFx;

namespace Drasanex.Battleship.UI.MainMenu
{
	public class MainScreen : BaseScreen
	{	
		public const String ScreenName = "MainScreen";
		const string SwfFileName = "UI/MainScreenNoMoreGames.gfx";
		
		public MainScreen(SFManager sfmgr, GFxCamera gfxCamera)
			: base(sfmgr, gfxCamera.CreateMovieCreationParams(SwfFileName), gfxCamera)
		{}
		
		protected override void Init()
		{
			SceneManager.Instance.Play(SceneManager.Instance.ListOfPrefabs.MainMenuScenes, true);
		}
		
		public void OnClassicGameButtonClick()
		{
			// Classic and Salvo play a second, slide-out sound and start the game straight away,
			// whereas super weapons mode first routes to ChooseWeaponScreen.
			AudioManager.PlaySound(UIActionFileNames.Button_Press1_1);
			AudioManager.PlaySound(UIActionFileNames.Menu_Slide_Out1_1);
			gfxCamera.StartNewGame(GFxCamera.GameMode.Classic, true);
		}
		
		public void OnSalvoButtonClick()
		{
			AudioManager.PlaySound(UIActionFileNames.Button_Press1_1);
			AudioManager.PlaySound(UIActionFileNames.Menu_Slide_Out1_1);
			gfxCamera.StartNewGame(GFxCamera.GameMode.Salvo, true);
		}
		
		public void OnSuperWeaponsButtonClick()
		{
			AudioManager.PlaySound(UIActionFileNames.Button_Press1_1);
			GotoScreen(ChooseWeaponScreen.ScreenName);
		}
		
		public void OnSettingsButtonClick()
		{
			AudioManager.PlaySound(UIActionFileNames.Button_Press1_1);
			GotoScreen(SettingsScreen.ScreenName);
		}
		
		public void OnHelpAndAboutButtonClick()
		{
			AudioManager.PlaySound(UIActionFileNames.Button_Press1_1);
			GotoScreen(HelpAndAboutScreen.ScreenName);
		}
		
		public void OnMoreEAButtonClick()
		{
			AudioManager.PlaySound(UIActionFileNames.Button_Press1_1);
			// Opens an external web page in the system's default browser, and the menu stays where
			// it is.
			Application.OpenURL("http://games.example/promos/play-more-games?game=&cid=desktoplink");
		}
		
		public void OnExitButtonClick()
		{
			AudioManager.PlaySound(UIActionFileNames.Button_Press1_1);
			// Application.Quit is ignored in the Unity editor, so there the button reloads this
			// main screen instead.
			if (Application.isEditor)
			{
				GotoScreen(MainScreen.ScreenName);
			}
			else
			{
				Application.Quit();
			}
		}
	};
}
