/*
 * Base for the read-only text screens, all sharing one movie. Init takes the header and body from
 * the subclass and passes each to the movie through a named movie function.
 */
using UnityEngine;
using Scaleform;
using Scaleform.GFx;

namespace Drasanex.Battleship.UI.MainMenu
{
	public abstract class TextOutputScreen : BaseScreen
	{
		const string SwfFileName = "UI/TextOutputScreen.gfx";

		public TextOutputScreen(SFManager sfmgr, GFxCamera gfxCamera)
			: base(sfmgr, gfxCamera.CreateMovieCreationParams(SwfFileName), gfxCamera)
		{}
		
		protected abstract string GetScreenHeader();
		protected abstract string GetScreenText();
		
		protected override void Init()
		{
			SetScreenHeader(GetScreenHeader());
			SetScreenText(GetScreenText());
		}
		
		void SetScreenText(string text)
		{
			Value[] args = new Value[1];
			args[0] = new Value(text, movie.MovieId);
			Value returnValue = new Value();
			// The string is wrapped in a Value bound to this movie's id, and the returned Value is
			// not used.
			movie.Invoke(GUIConstants.X_S_SET_TEXT, args, out returnValue);
		}
		
		void SetScreenHeader(string header)
		{
			Value[] args = new Value[1];
			args[0] = new Value(header, movie.MovieId);
			Value returnValue = new Value();
			movie.Invoke(GUIConstants.X_S_SET_CAPTION, args, out returnValue);
		}
		
		/// <summary>
		/// Every subclass returns to the help-and-about screen, and unlike the menu buttons no
		/// press sound is played.
		/// </summary>
		public void OnBackButtonClick()
		{
			GotoScreen(HelpAndAboutScreen.ScreenName);
		}
	}
}
