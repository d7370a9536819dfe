/*
 * The constructor fills every public CutsceneInfo field by reflection with a CutsceneInfo named
 * after that field. For example, Win holds CutsceneInfo("Win"), and a newly declared field is
 * filled without more code.
 */
using System.Collections.Generic;

/// <summary>
/// Every scene the game plays. Each field holds the placeholder scene of its name.
/// </summary>
public class ListOfPrefabs
{
    /// <summary>
    /// This field is a List rather than a CutsceneInfo, so the constructor leaves it alone and it
    /// keeps only the two names given here.
    /// </summary>
    public List<CutsceneInfo> MainMenuScenes = new List<CutsceneInfo> { new CutsceneInfo("MainMenu1"), new CutsceneInfo("MainMenu2") };
    public CutsceneInfo HangarBackground, Win, Miss, HitOnHiddenShip, ClassicModeShot, ReinforcementShot, MineMove, MineHit,
        SeaMineShot, SkySwordShot, ChainGunShot, TorpedoShot;
    public CutsceneInfo SunnyLose1, SunnyLose2, CloudyLose1, CloudyLose2, FoggyLose1, FoggyLose2, RainLose1, RainLose2,
        StormLose1, StormLose2;
    public CutsceneInfo SalvoModeShotX1, SalvoModeShotX2, SalvoModeShotX3, SalvoModeShotX4, SalvoModeShotX5,
        SalvoMissX1, SalvoMissX2, SalvoMissX3, SalvoMissX4, SalvoMissX5;
    public CutsceneInfo BombBayShotSunny, BombBayShotCloudy, BombBayShotFoggy, BombBayShotRain, BombBayShotStorm,
        EmpShellShotSunny, EmpShellShotCloudy, EmpShellShotFoggy, EmpShellShotRain, EmpShellShotStorm,
        AirStrikeShotSunny, AirStrikeShotCloudy, AirStrikeShotFoggy, AirStrikeShotRain, AirStrikeShotStorm;
    public CutsceneInfo DestroyerHit, DestroyerSink, DestroyerProtectedHit, DestroyerSkyswordHit, DestroyerSkyswordSink,
        CruiserHit, CruiserHit2, CruiserSink, CruiserProtectedHit, CruiserSkyswordHit, CruiserSkyswordSink,
        SubmarineHit, SubmarineHit2, SubmarineSink, SubmarineProtectedHit, SubmarineSkyswordHit, SubmarineSkyswordSink,
        BattleshipHit, BattleshipHit2, BattleshipHit3, BattleshipSink, BattleshipProtectedHit, BattleshipSkyswordHit,
        BattleshipSkyswordSink, AircraftCarrierHit, AircraftCarrierHit2, AircraftCarrierHit3, AircraftCarrierHit4,
        AircraftCarrierSink, AircraftCarrierProtectedHit, AircraftCarrierSkyswordHit, AircraftCarrierSkyswordSink;
    public CutsceneInfo DecoyKilledDestroyer, DecoyKilledCruiser, DecoyKilledSubmarine, DecoyKilledBattleship,
        DecoyKilledAircraftCarrier, SupernovaSunkDestroyer, SupernovaSunkCruiser, SupernovaSunkSubmarine,
        SupernovaSunkBattleship, SupernovaSunkAircraftCarrier;

    public ListOfPrefabs()
    {
        // GetFields() with no flags returns only public fields, static ones included, so a
        // non-public CutsceneInfo field would stay null; field initializers such as MainMenuScenes
        // have already run when this loop starts.
        foreach (var field in GetType().GetFields())
        {
            // The type must match exactly, so a field declared as a type derived from CutsceneInfo
            // is skipped.
            if (field.FieldType == typeof(CutsceneInfo))
            {
                field.SetValue(this, new CutsceneInfo(field.Name));
            }
        }
    }
}
