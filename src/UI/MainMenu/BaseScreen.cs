/*
 * Base for menu screen movies that switch screens through an animation handshake. GotoScreen
 * records the target and asks the movie to play its hide animation. The movie's
 * OnCloseAnimationComplete callback then shows the recorded screen or, if none is pending, replays
 * the show animation. Switching to the weapon choice screen first hides the camera and waits for
 * the level loader's transition callback. Two helpers read text from a Unity resource or a file
 * path and return an empty string when the source is missing.
 */
using Scaleform.GFx;
using System.IO;

namespace Drasanex.Battleship.UI.MainMenu
{
    public abstract class BaseScreen : GFxMovie
	{
		/// <summary>
		/// Screen for switch after hide callback
		/// </summary>
		private string nextScreenName;
		
		public BaseScreen(Scaleform.SFManager sfmgr, Scaleform.SFMovieCreationParams creationParams, GFxCamera gfxCamera) 
			: base(sfmgr, creationParams, gfxCamera)
		{
		}
		
		protected void GotoScreen(string screenName)
		{
			this.nextScreenName = screenName;
			PlayAnimation("hide");
			AudioManager.PlaySound(UIActionFileNames.Menu_Slide_Out1_1);
		}

		protected string ReadTextFromResources(string assetName)
		{
			UnityEngine.TextAsset textFile = (UnityEngine.TextAsset)UnityEngine.Resources.Load(assetName, typeof(UnityEngine.TextAsset));

			if (textFile == null)
			{
			    Logger.Log(string.Format("TextAsset {0} not found", assetName));
                return string.Empty;
			}

			return textFile.text;
		}
		
		protected string ReadFile(string name)
		{
			var textFile = new FileInfo(name);
			if (!textFile.Exists)
			{
				return string.Empty;
			}

			using (FileStream fs = textFile.OpenRead())
			using (StreamReader reader = new StreamReader(fs))
			{
				return reader.ReadToEnd();
			}
		}
		
		private void PlayAnimation(string animationName)
		{
			Value[] args = new Value[1];
			args[0] = new Value(animationName, movie.MovieId);
			
			Value result = new Value();
			movie.Invoke("PlayAnimation", args, out result);
		}
		
		private void OnCloseAnimationActions()
		{
			AudioManager.PlaySound(UIActionFileNames.Menu_Slide_In1_1);
			
			// Cleared after showing, so a later close-animation completion without a new
			// GotoScreen falls through to the show animation.
			gfxCamera.ShowScreen(nextScreenName);
			nextScreenName = null;
		}
		
		public void OnCloseAnimationComplete()
		{
			if (this.nextScreenName != null)
			{
                if (this.nextScreenName == ChooseWeaponScreen.ScreenName)
                {
                    this.gfxCamera.SetVisible(false);
                    // The switch resumes inside the transition callback, so nextScreenName stays
                    // set until that callback fires.
                    LevelLoader.Instance.PlayTransition((sender, systemData) =>
                        {
                            OnCloseAnimationActions();
                            return;
                        }
                    );
                }
                else
                {
                    this.OnCloseAnimationActions();
                }
				
				return;
			}
			
			PlayAnimation("show");
		}
	}
}
