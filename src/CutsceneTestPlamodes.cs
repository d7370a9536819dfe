/// <summary>
/// Three test play modes for cutscenes: all once, all looped, or one looped.
/// </summary>
public enum CutsceneTestPlamodes
	{
		AllOnce,
		AllLooped,
		OneLooped
	}
