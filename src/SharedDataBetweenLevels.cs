/*
 * Shared enums for scene levels, screen states and sound categories. GamePlay is 1 because
 * MainMenu is explicitly 0, and SoundType uses byte storage.
 */
using UnityEngine;


#region GameLevels.

public enum GameLevels
{
	MainMenu = 0
	,GamePlay
}

#endregion // GameLevels.

#region ScreenState.

public enum ScreenState
{
	None,

	Loading,
	MainMenu,
	Settings,
	ResetGame,
    HelpAndAbout,
    About,
    Help,
	NewGameOrContinue,
	SuperWeaponsSetup,
	DeployFleet,
	Game,
	InGameMenu,
	BattleReport,
	Positions
}

#endregion // ScreenState.

#region SoundType.

public enum SoundType : byte
{
	BoardAction
	,UIAction
	,MenusBackground
	,CutsceneAction
}

#endregion // SoundType.
