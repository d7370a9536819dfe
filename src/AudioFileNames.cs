/// <summary>
/// Four enums whose members name audio clips, one enum for each of the four SoundType categories:
/// BoardAction, UIAction, MenusBackground and CutsceneAction.
/// </summary>
public enum BoardActionFileNames
{
	/// <summary>
	/// Member values count up from 0 in declaration order, so inserting or reordering members
	/// shifts the integer behind every later member.
	/// </summary>
	Peg_Drop1_1,
	Place_Ship1_1,
	Randomise_Ship1_2,
	Remove_Ship1_2,
	Rotate_Ship1_1,
	Select_Release_Target1_1,
	Weapon_Charged1_1
}

/// <summary>
/// Cutscene sounds for shots, hits, sinkings and weapon effects.
/// </summary>
public enum CutsceneActionFileNames
{
	Airstrike_Fire1_1,
	Battleship_Sink1_1,
	Bombs_Away1_1,
	Bubbles_Sink1_1,
	Carrier_Sink1_1,
	Chaingun_Fire1_1,
	Chaingun_Hit1_1,
	Cruiser_Sink1_1,
	Decoy1_2,
	Destroyer_Sink1_1,
	EMP_Outgoing1_1,
	Flames_First_Hit1_1,
	Mine_Drift_Hit1_1,
	Mine_Drift_Nohit1_1,
	Missile_Hit_Close1_1,
	Missile_Hit_Ship_Distant1_1,
	Missile_Hit_Water1_1,
	Missile_In_Close1_1,
	Reinforcements1_1,
	Salvo_Fire_Five1_1,
	Salvo_Fire_Four1_1,
	Salvo_Fire_One1_1,
	Salvo_Fire_Two1_1,
	Salvo_Fire_Three1_1,
	Salvo_Turret_Fire1_1,
	Sea_Mine_Intro1_1,
	Shield1_1,
	Ship_Cannon_Fire1_2,
	Ship_Cannon_Move1_1,
	Skysword_Fire1_1,
	Skysword_Hit1_2,
	Sonar_Blip1_2,
	Standard_Missile_Fly1_1,
	Submarine_Sink1_1,
	Supernova_Hit1_2,
	Torpedo_Fire1_1
}

/// <summary>
/// Menu music, jingles, win and lose cues and ambient loops.
/// </summary>
public enum MenusBackgroundFileNames
{
	Extra_Storm_Ambience_Lightning2_1,
	Extra_Wind_Gust2_1,
	Fog_Ambience_Bouy1_2,
	Fog_Ambience_Horn1_2,
	Fog_Ambience_Loop1_2,
	Intro_Jingle1_2,
	Lose_Game1_1,
	Menu_Theme1_2,
	Morse_Code1_2,
	Rain_Ambience_Loop1_2,
	Sea_Ambience_Loop1_2,
	Seagulls1_2,
	Storm_Ambience_Loop1_2,
	Ship_Horn1_2,
	Win_Game1_3
}

public enum UIActionFileNames
{
	Button_Press1_1,
	Dead_Space1_2,
	Menu_Slide_In1_1,
	Menu_Slide_Out1_1
}
