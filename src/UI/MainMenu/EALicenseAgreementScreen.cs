/*
 * Shows the license text loaded from the Unity text asset named EULA under an information header;
 * a missing asset gives an empty body and a log entry.
 */
using Drasanex.Battleship.GamePlay;
using Scaleform.GFx;

namespace Drasanex.Battleship.UI.MainMenu
{
	public class EALicenseAgreementScreen : TextOutputScreen
	{
		public const string ScreenName = "EALicenseAgreementScreen";

		public EALicenseAgreementScreen(Scaleform.SFManager sfmgr, GFxCamera gfxCamera)
			: base(sfmgr, gfxCamera)
		{
		}

		protected override string GetScreenHeader()
		{
			return "INFORMATION";
		}

		protected override string GetScreenText()
		{
			return ReadTextFromResources("EULA");
		}
	}
}
