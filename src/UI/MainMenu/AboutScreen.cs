/*
 * Supplies the header and body text for an about page shown through the shared text-output screen,
 * with the body built from a constant template.
 */
using System;
using Drasanex.Battleship.GamePlay;
using Scaleform.GFx;

namespace Drasanex.Battleship.UI.MainMenu
{
	public class AboutScreen : TextOutputScreen
	{
		/// <summary>
		/// Template passed to String.Format, so its single {0} placeholder receives the build
		/// number, and any other brace added to the text would make formatting throw a
		/// FormatException.
		/// </summary>
		public const string AboutPage = @"By purchasing and/or using this application, you agree to the terms of the End User License Agreement and Harborlight's Privacy Policy and Terms of Service.

BATTLESHIP game code and certain audio and/or visual material © 2012 Harborlight Interactive Inc.  HARBORLIGHT and the Harborlight logo are trademarks of Harborlight Interactive Inc.  Published by Harborlight Interactive Inc. under license from Tidewater Toys, Inc.  TIDEWATER and its logo, and BATTLESHIP are trademarks of Tidewater Toys and used with permission.  © 2012 Tidewater Toys. All Rights Reserved.

Version: {0}


Lanternfish Studios, Inc.

PRODUCER:
Marta L. Quinby

QA MANAGER:
RJ Holloway

SR. QA PROJECT MANAGER:
Nora Castellan

QA TESTERS:
Owen Pritchard
Leah Dunmore
Paul Dunmore

BUILD ENGENEER:
Gary Whitcombe

QA TEST LEAD
Martin Ellery

RELEASE MANAGER
Dean ‘Moss’ Harrow


Developed by Northgate Studio, Inc.

TECHNICAL DIRECTOR:
Victor Stanek

PROJECT MANAGER:
Oleg Marchenko

GAME DESIGNER:
Boris Tamarin

PROGRAMMERS:
Ivan Sorokov
Pyotr Veller
Mikhail Dorn

3D LEAD ARTIST:
Stepan Kolva

3D ARTISTS:
Yuri Belsky
Gleb Norin

QA DIRECTOR:
Artur Zemsky

QA TEST LEAD:
Kirill Ostrov

QA ENGINEER:
Lev Granitsky

NORTHGATE SPECIAL THANKS:
Fyodor Malin
Nikita Vorobey
Sergei Lunin
Timur Rakov
Vadim Korsak

Original iPad game Developed by Copperleaf Ltd, Built on Bedrock.";

		/// <summary>
		/// Name used to route to this screen, as HelpAndAboutScreen does through GotoScreen.
		/// </summary>
		public const string ScreenName = "AboutScreen";

		public AboutScreen(Scaleform.SFManager sfmgr, GFxCamera gfxCamera)
			: base(sfmgr, gfxCamera)
		{
		}

		protected override string GetScreenHeader()
		{
			return "ABOUT";
		}

		protected override string GetScreenText()
		{
			// Formats on every call, so the version line shows whatever BuildNumber.Print returns
			// at that moment.
			return String.Format(AboutPage, BuildNumber.Print());
		}
	}
}
