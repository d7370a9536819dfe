/*
 * Maps game events (misses, hits on ships, protected hits, shots and super-weapon effects) to cut
 * scenes from a prefab list and starts them, returning an index for each one. The Show methods
 * choose a CutsceneInfo and its name by weapon, ship type, alive state, hit count or current
 * weather, then pass it to PlayCutScene or PlayCutScenes. PlayCutScenes takes a new index, records
 * it under a lock, hides the HUD and hands the scenes to SceneManager with EndShowCutScene as the
 * callback. When cut scenes are switched off in the preferences, EndShowCutScene runs at once
 * instead. EndShowCutScene shows the HUD again and drops the index, so a caller can poll
 * CheckPlayingAnimation with the returned index until its scene has finished.
 */
using System.Collections.Generic;

using Drasanex.Battleship.Common;
using Drasanex.Battleship.GamePlay.SuperWeapons;
using Drasanex.Battleship.GamePlay.Ships;

namespace Drasanex.Battleship.GamePlay
{
    class CutSceneManagerAdapter : ICutSceneManager
    {
        /// <summary>
        /// Used as a set of active indices: each key maps to itself and only the keys are read. An
        /// entry exists from the moment PlayCutScenes registers it until EndShowCutScene removes
        /// it.
        /// </summary>
        private readonly Dictionary<int, int> playingAnimations;
        /// <summary>
        /// Source of every scene played here. A null property makes PlayCutScene return -1, and it
        /// logs the missing name only while cut scenes are on.
        /// </summary>
        private readonly ListOfPrefabs cutScenes;
        /// <summary>
        /// Hidden just before a cut scene is handed to SceneManager and shown again in
        /// EndShowCutScene.
        /// </summary>
        private readonly IGameHudManagement hudManager;

        /// <summary>
        /// colectionLocker guards playingAnimations and indexLocker guards indexAnimation. No
        /// method holds both at once, because PlayCutScenes takes its index before it enters the
        /// collection lock.
        /// </summary>
        private readonly object colectionLocker = new object();
        private readonly object indexLocker = new object();

        /// <summary>
        /// The last index handed out. It starts at 0, so the first index returned is 1, and it
        /// stays within 0 to 9999.
        /// </summary>
        private int indexAnimation;

        public CutSceneManagerAdapter(ListOfPrefabs cutScenes, IGameHudManagement hudManager)
        {
            this.cutScenes = cutScenes;
            this.hudManager = hudManager;
            this.playingAnimations = new Dictionary<int, int>();
        }

        /// <summary>
        /// Sentinel for "nothing registered". GetNewIndex only yields 0 to 9999, so -1 is never a
        /// key and CheckPlayingAnimation(-1) is always false.
        /// </summary>
        public int UnusedIndexesAnimation
        {
            get { return -1; }
        }

        /// <summary>
        /// Reads the stored "CutscenesIsOn" flag on every access rather than caching it, so a
        /// change to the preference applies from the next cut scene on.
        /// </summary>
        public bool IsShow
        {
            get
            {
                return PlayerPreferences.GetBool("CutscenesIsOn");
            }
        }

        /// <summary>
        /// Returns true only while the index is registered. It returns false for -1, for a finished
        /// scene, and for any index returned while cut scenes are off, since that index is removed
        /// before PlayCutScenes returns.
        /// </summary>
        public bool CheckPlayingAnimation(int indexAnimation)
        {
            lock (this.colectionLocker)
            {
                return this.playingAnimations.ContainsKey(indexAnimation);
            }
        }

        /// <summary>
        /// A sea mine miss reuses the mine-move scene, and a torpedo miss reuses the single
        /// salvo-miss scene. Every other weapon gets the plain miss scene.
        /// </summary>
        public int ShowMiss(SuperWeapon weaponType)
        {
            if (weaponType == SuperWeapon.SeaMine)
            {
                return ShowMineMove();
            }

            if (weaponType == SuperWeapon.Torpedo)
            {
                return this.PlayCutScene(this.cutScenes.SalvoMissX1, "SalvoMissX1");
            }

            return this.PlayCutScene(this.cutScenes.Miss, "Miss");
        }

        /// <summary>
        /// Only counts 1 to 5 choose a scene. Any other count leaves a null scene with an empty
        /// name, so PlayCutScene logs "Cut scene not found: ''" when cut scenes are on and returns
        /// -1.
        /// </summary>
        public int ShowSalvoMiss(int count)
        {
            var name = string.Empty;
            CutsceneInfo scene = null;

            switch (count)
            {
                case 1:
                    name = "SalvoMissX1";
                    scene = this.cutScenes.SalvoMissX1;
                    break;
                case 2:
                    name = "SalvoMissX2";
                    scene = this.cutScenes.SalvoMissX2;
                    break;
                case 3:
                    name = "SalvoMissX3";
                    scene = this.cutScenes.SalvoMissX3;
                    break;
                case 4:
                    name = "SalvoMissX4";
                    scene = this.cutScenes.SalvoMissX4;
                    break;
                case 5:
                    name = "SalvoMissX5";
                    scene = this.cutScenes.SalvoMissX5;
                    break;
            }

            return this.PlayCutScene(scene, name);
        }

        /// <summary>
        /// Reads the ship's Alive and NumberOfHits as they stand at the time of the call, and lets
        /// the per-type helpers pick between the hit and sink scenes.
        /// </summary>
        public int ShowHitOnShip(ShipType shipType, BaseShip ship)
        {
            CutsceneInfo scene = null;
            var name = string.Empty;

            switch (shipType)
            {
                case ShipType.Destroyer:
                    GetSceneHitOnDestroyer(ship, out scene, out name);
                    break;
                case ShipType.Cruiser:
                    GetSceneHitOnCruiser(ship, out scene, out name);
                    break;
                case ShipType.Submarine:
                    GetSceneHitOnSubmarine(ship, out scene, out name);
                    break;
                case ShipType.Battleship:
                    GetSceneHitOnBattleship(ship, out scene, out name);
                    break;
                case ShipType.AircraftCarrier:
                    GetSceneHitOnAircraftCarrier(ship, out scene, out name);
                    break;
                case ShipType.Decoy:
                    // The ship must be a DecoyShip for this cast. The scene is chosen by the type
                    // the decoy mimics, so a decoy copying a battleship plays
                    // DecoyKilledBattleship.
                    scene = GetDecoyKilledScene(((DecoyShip)ship).MimicryShip.Type, out name);
                    break;
                case ShipType.Reinforcement:
                    // On its first hit a reinforcement plays ReinforcementShot followed by
                    // CruiserHit as one sequence under a single index. That sequence goes straight
                    // to PlayCutScenes, so no name is logged. From then on it follows the cruiser
                    // rules.
                    if (ship.NumberOfHits == 1)
                    {
                        return this.PlayCutScenes(new List<CutsceneInfo>
                            {
                                this.cutScenes.ReinforcementShot,
                                this.cutScenes.CruiserHit
                            });
                    }

                    GetSceneHitOnCruiser(ship, out scene, out name);
                    break;
                // TypesCount is treated as an empty target and shows the miss scene.
                case ShipType.TypesCount:
                    scene = this.cutScenes.Miss;
                    name = "Miss";
                    break;
            }
            return this.PlayCutScene(scene, name);
        }

        /// <summary>
        /// Starts from the sink scene and switches to the hit scene only while the ship is alive.
        /// The hit count plays no part for a destroyer.
        /// </summary>
        private void GetSceneHitOnDestroyer(BaseShip ship, out CutsceneInfo scene, out string name)
        {
            scene = this.cutScenes.DestroyerSink;
            name = "DestroyerSink";

            if (!ship.Alive)
            {
                return;
            }

            scene = this.cutScenes.DestroyerHit;
            name = "DestroyerHit";
        }

        /// <summary>
        /// While alive, 0 or 1 hits give SubmarineHit and 2 hits give SubmarineHit2. Any other
        /// count keeps the sink scene set first.
        /// </summary>
        private void GetSceneHitOnSubmarine(BaseShip ship, out CutsceneInfo scene, out string name)
        {
            scene = this.cutScenes.SubmarineSink;
            name = "SubmarineSink";

            if (!ship.Alive)
            {
                return;
            }

            switch (ship.NumberOfHits)
            {
                case 0:
                case 1:
                    scene = this.cutScenes.SubmarineHit;
                    name = "SubmarineHit";
                    break;
                case 2:
                    scene = this.cutScenes.SubmarineHit2;
                    name = "SubmarineHit2";
                    break;
            }
        }

        /// <summary>
        /// Same pattern as the submarine: an alive cruiser with 0 or 1 hits shows CruiserHit and
        /// with 2 hits shows CruiserHit2. A sunk cruiser, or any other count, keeps CruiserSink.
        /// </summary>
        private void GetSceneHitOnCruiser(BaseShip ship, out CutsceneInfo scene, out string name)
        {
            scene = this.cutScenes.CruiserSink;
            name = "CruiserSink";

            if (!ship.Alive)
            {
                return;
            }

            switch (ship.NumberOfHits)
            {
                case 0:
                case 1:
                    scene = this.cutScenes.CruiserHit;
                    name = "CruiserHit";
                    break;
                case 2:
                    scene = this.cutScenes.CruiserHit2;
                    name = "CruiserHit2";
                    break;
            }
        }

        /// <summary>
        /// Example: an alive battleship with 3 hits gets BattleshipHit3. If it is still alive with
        /// 4 hits, no case matches and BattleshipSink remains.
        /// </summary>
        private void GetSceneHitOnBattleship(BaseShip ship, out CutsceneInfo scene, out string name)
        {
            scene = this.cutScenes.BattleshipSink;
            name = "BattleshipSink";

            if (!ship.Alive)
            {
                return;
            }

            switch (ship.NumberOfHits)
            {
                case 0:
                case 1:
                    scene = this.cutScenes.BattleshipHit;
                    name = "BattleshipHit";
                    break;
                case 2:
                    scene = this.cutScenes.BattleshipHit2;
                    name = "BattleshipHit2";
                    break;
                case 3:
                    scene = this.cutScenes.BattleshipHit3;
                    name = "BattleshipHit3";
                    break;
            }
        }

        /// <summary>
        /// Has hit levels up to four: an alive carrier with 4 hits gets AircraftCarrierHit4. Any
        /// count above that keeps the sink scene.
        /// </summary>
        private void GetSceneHitOnAircraftCarrier(BaseShip ship, out CutsceneInfo scene, out string name)
        {
            scene = this.cutScenes.AircraftCarrierSink;
            name = "AircraftCarrierSink";

            if (!ship.Alive)
            {
                return;
            }

            switch (ship.NumberOfHits)
            {
                case 0:
                case 1:
                    scene = this.cutScenes.AircraftCarrierHit;
                    name = "AircraftCarrierHit";
                    break;
                case 2:
                    scene = this.cutScenes.AircraftCarrierHit2;
                    name = "AircraftCarrierHit2";
                    break;
                case 3:
                    scene = this.cutScenes.AircraftCarrierHit3;
                    name = "AircraftCarrierHit3";
                    break;
                case 4:
                    scene = this.cutScenes.AircraftCarrierHit4;
                    name = "AircraftCarrierHit4";
                    break;
            }
        }

        /// <summary>
        /// Does not depend on hit count or alive state. Reinforcement shares the battleship's
        /// protected-hit scene. Decoy and any other unlisted type leave a null scene with an empty
        /// name, which ends in -1.
        /// </summary>
        public int ShowProtectedHitOnShip(ShipType ship)
        {
            CutsceneInfo scene = null;
            var name = string.Empty;

            switch (ship)
            {
                case ShipType.Destroyer:
                    scene = this.cutScenes.DestroyerProtectedHit;
                    name = "DestroyerProtectedHit";
                    break;
                case ShipType.Cruiser:
                    scene = this.cutScenes.CruiserProtectedHit;
                    name = "CruiserProtectedHit";
                    break;
                case ShipType.Submarine:
                    scene = this.cutScenes.SubmarineProtectedHit;
                    name = "SubmarineProtectedHit";
                    break;
                case ShipType.Battleship:
                case ShipType.Reinforcement:
                    scene = this.cutScenes.BattleshipProtectedHit;
                    name = "BattleshipProtectedHit";
                    break;
                case ShipType.AircraftCarrier:
                    scene = this.cutScenes.AircraftCarrierProtectedHit;
                    name = "AircraftCarrierProtectedHit";
                    break;
                case ShipType.TypesCount:
                    scene = this.cutScenes.Miss;
                    name = "Miss";
                    break;
            }

            return this.PlayCutScene(scene, name);
        }

        public int ShowHitOnHiddenShip()
        {
            return this.PlayCutScene(this.cutScenes.HitOnHiddenShip, "HitOnHiddenShip");
        }

        /// <summary>
        /// Reinforcement mimics map to the cruiser scene. Any other type returns null with an empty
        /// name, and the caller passes that on to PlayCutScene, which returns -1.
        /// </summary>
        private CutsceneInfo GetDecoyKilledScene(ShipType type, out string name)
        {
            name = string.Empty;

            switch (type)
            {
                case ShipType.Destroyer:
                    name = "DecoyKilledDestroyer";
                    return this.cutScenes.DecoyKilledDestroyer;
                case ShipType.Cruiser:
                case ShipType.Reinforcement:
                    name = "DecoyKilledCruiser";
                    return this.cutScenes.DecoyKilledCruiser;
                case ShipType.Submarine:
                    name = "DecoyKilledSubmarine";
                    return this.cutScenes.DecoyKilledSubmarine;
                case ShipType.Battleship:
                    name = "DecoyKilledBattleship";
                    return this.cutScenes.DecoyKilledBattleship;
                case ShipType.AircraftCarrier:
                    name = "DecoyKilledAircraftCarrier";
                    return this.cutScenes.DecoyKilledAircraftCarrier;
            }

            return null;
        }

        public int ShowClassicGameModeShot()
        {
            return this.PlayCutScene(this.cutScenes.ClassicModeShot, "ClassicModeShot");
        }

        /// <summary>
        /// amountShots 1 to 5 picks the matching salvo scene. Any other amount returns -1 through
        /// the null-scene path of PlayCutScene.
        /// </summary>
        public int ShowSalvoGameModeShot(int amountShots)
        {
            CutsceneInfo scene = null;
            var name = string.Empty;

            switch (amountShots)
            {
                case 1:
                    scene = this.cutScenes.SalvoModeShotX1;
                    name = "SalvoModeShotX1";
                    break;
                case 2:
                    scene = this.cutScenes.SalvoModeShotX2;
                    name = "SalvoModeShotX2";
                    break;
                case 3:
                    scene = this.cutScenes.SalvoModeShotX3;
                    name = "SalvoModeShotX3";
                    break;
                case 4:
                    scene = this.cutScenes.SalvoModeShotX4;
                    name = "SalvoModeShotX4";
                    break;
                case 5:
                    scene = this.cutScenes.SalvoModeShotX5;
                    name = "SalvoModeShotX5";
                    break;
            }

            return this.PlayCutScene(scene, name);
        }

        public int ShowMineMove()
        {
            return this.PlayCutScene(this.cutScenes.MineMove, "MineMove");
        }

        public int ShowMineHit()
        {
            return this.PlayCutScene(this.cutScenes.MineHit, "MineHit");
        }

        /// <summary>
        /// FragBomb, Supernova, WhiteStar and CherryBomb share the weather-dependent bomb-bay
        /// scene, and EmpShell and AirStrike have weather variants of their own. SimpleShot reuses
        /// the classic shot scene. Any other weapon returns -1.
        /// </summary>
        public int ShowSuperWeaponShot(SuperWeapon weaponType)
        {
            CutsceneInfo scene = null;
            var name = string.Empty;

            switch (weaponType)
            {
                case SuperWeapon.FragBomb:
                case SuperWeapon.Supernova:
                case SuperWeapon.WhiteStar:
                case SuperWeapon.CherryBomb:
                    return ShowBombBayShot();
                case SuperWeapon.SkySword:
                    name = "SkySwordShot";
                    scene = this.cutScenes.SkySwordShot;
                    break;
                case SuperWeapon.SeaMine:
                    name = "SeaMineShot";
                    scene = this.cutScenes.SeaMineShot;
                    break;
                case SuperWeapon.Reinforcement:
                    name = "ReinforcementShot";
                    scene = this.cutScenes.ReinforcementShot;
                    break;
                case SuperWeapon.ChainGun:
                    name = "ChainGunShot";
                    scene = this.cutScenes.ChainGunShot;
                    break;
                case SuperWeapon.EmpShell:
                    return ShowEmpShot();
                case SuperWeapon.AirStrike:
                    return ShowAirStrikeShot();
                case SuperWeapon.Torpedo:
                    name = "TorpedoShot";
                    scene = this.cutScenes.TorpedoShot;
                    break;
                case SuperWeapon.SimpleShot:
                    name = "ClassicModeShot";
                    scene = this.cutScenes.ClassicModeShot;
                    break;
            }

            return this.PlayCutScene(scene, name);
        }

        /// <summary>
        /// Reads SceneManager.Instance.CurrentWeather afresh in each branch. Weather other than the
        /// five listed leaves a null scene with an empty name, so the result is -1.
        /// </summary>
        private int ShowBombBayShot()
        {
            CutsceneInfo scene = null;
            var name = string.Empty;

            if (SceneManager.Instance.CurrentWeather == Weather.WeatherTypes.Cloudy)
            {
                name = "BombBayShotCloudy";
                scene = this.cutScenes.BombBayShotCloudy;
            }
            else if (SceneManager.Instance.CurrentWeather == Weather.WeatherTypes.Foggy)
            {
                name = "BombBayShotFoggy";
                scene = this.cutScenes.BombBayShotFoggy;
            }
            else if (SceneManager.Instance.CurrentWeather == Weather.WeatherTypes.Rain)
            {
                name = "BombBayShotRain";
                scene = this.cutScenes.BombBayShotRain;
            }
            else if (SceneManager.Instance.CurrentWeather == Weather.WeatherTypes.Storm)
            {
                name = "BombBayShotStorm";
                scene = this.cutScenes.BombBayShotStorm;
            }
            else if (SceneManager.Instance.CurrentWeather == Weather.WeatherTypes.Sunny)
            {
                name = "BombBayShotSunny";
                scene = this.cutScenes.BombBayShotSunny;
            }

            return this.PlayCutScene(scene, name);
        }

        /// <summary>
        /// Same weather selection as the bomb-bay shot, using the EMP shell scenes. Unlisted
        /// weather gives -1.
        /// </summary>
        private int ShowEmpShot()
        {
            CutsceneInfo scene = null;
            var name = string.Empty;

            if (SceneManager.Instance.CurrentWeather == Weather.WeatherTypes.Cloudy)
            {
                name = "EmpShellShotCloudy";
                scene = this.cutScenes.EmpShellShotCloudy;
            }
            else if (SceneManager.Instance.CurrentWeather == Weather.WeatherTypes.Foggy)
            {
                name = "EmpShellShotFoggy";
                scene = this.cutScenes.EmpShellShotFoggy;
            }
            else if (SceneManager.Instance.CurrentWeather == Weather.WeatherTypes.Rain)
            {
                name = "EmpShellShotRain";
                scene = this.cutScenes.EmpShellShotRain;
            }
            else if (SceneManager.Instance.CurrentWeather == Weather.WeatherTypes.Storm)
            {
                name = "EmpShellShotStorm";
                scene = this.cutScenes.EmpShellShotStorm;
            }
            else if (SceneManager.Instance.CurrentWeather == Weather.WeatherTypes.Sunny)
            {
                name = "EmpShellShotSunny";
                scene = this.cutScenes.EmpShellShotSunny;
            }

            return this.PlayCutScene(scene, name);
        }

        /// <summary>
        /// Same weather selection again, using the air-strike scenes. Unlisted weather gives -1.
        /// </summary>
        private int ShowAirStrikeShot()
        {
            CutsceneInfo scene = null;
            var name = string.Empty;

            if (SceneManager.Instance.CurrentWeather == Weather.WeatherTypes.Cloudy)
            {
                name = "AirStrikeShotCloudy";
                scene = this.cutScenes.AirStrikeShotCloudy;
            }
            else if (SceneManager.Instance.CurrentWeather == Weather.WeatherTypes.Foggy)
            {
                name = "AirStrikeShotFoggy";
                scene = this.cutScenes.AirStrikeShotFoggy;
            }
            else if (SceneManager.Instance.CurrentWeather == Weather.WeatherTypes.Rain)
            {
                name = "AirStrikeShotRain";
                scene = this.cutScenes.AirStrikeShotRain;
            }
            else if (SceneManager.Instance.CurrentWeather == Weather.WeatherTypes.Storm)
            {
                name = "AirStrikeShotStorm";
                scene = this.cutScenes.AirStrikeShotStorm;
            }
            else if (SceneManager.Instance.CurrentWeather == Weather.WeatherTypes.Sunny)
            {
                name = "AirStrikeShotSunny";
                scene = this.cutScenes.AirStrikeShotSunny;
            }

            return this.PlayCutScene(scene, name);
        }

        /// <summary>
        /// A sea mine shows MineHit whatever ship it struck. Supernova looks only at the ship type,
        /// and SkySword has its own hit and sink set. Every other weapon falls back to
        /// ShowHitOnShip, including its decoy and reinforcement handling.
        /// </summary>
        public int ShowSuperWeaponHitOnShip(SuperWeapon weaponType, ShipType shipType, BaseShip ship)
        {
            switch (weaponType)
            {
                case SuperWeapon.SeaMine:
                    return this.PlayCutScene(this.cutScenes.MineHit, "MineHit");
                case SuperWeapon.Supernova:
                    return ShowSupernovaHitScene(shipType);
                case SuperWeapon.SkySword:
                    return ShowSkySwordHitScene(shipType, ship);
                default:
                    return ShowHitOnShip(shipType, ship);
            }
        }

        /// <summary>
        /// Only alive versus sunk matters here, with no hit-count levels. A TypesCount ship matches
        /// no case, so the result is -1, logged with an empty name when cut scenes are on.
        /// </summary>
        private int ShowSkySwordHitScene(ShipType shipType, BaseShip ship)
        {
            CutsceneInfo scene = null;
            var name = string.Empty;

            switch (shipType)
            {
                case ShipType.Destroyer:
                    scene = ship.Alive ? this.cutScenes.DestroyerSkyswordHit : this.cutScenes.DestroyerSkyswordSink;
                    name = ship.Alive ? "DestroyerSkyswordHit" : "DestroyerSkyswordSink";
                    break;
                case ShipType.Cruiser:
                    scene = ship.Alive ? this.cutScenes.CruiserSkyswordHit : this.cutScenes.CruiserSkyswordSink;
                    name = ship.Alive ? "CruiserSkyswordHit" : "CruiserSkyswordSink";
                    break;
                case ShipType.Submarine:
                    scene = ship.Alive ? this.cutScenes.SubmarineSkyswordHit : this.cutScenes.SubmarineSkyswordSink;
                    name = ship.Alive ? "SubmarineSkyswordHit" : "SubmarineSkyswordSink";
                    break;
                case ShipType.Battleship:
                    scene = ship.Alive ? this.cutScenes.BattleshipSkyswordHit : this.cutScenes.BattleshipSkyswordSink;
                    name = ship.Alive ? "BattleshipSkyswordHit" : "BattleshipSkyswordSink";
                    break;
                case ShipType.AircraftCarrier:
                    scene = ship.Alive ? this.cutScenes.AircraftCarrierSkyswordHit : this.cutScenes.AircraftCarrierSkyswordSink;
                    name = ship.Alive ? "AircraftCarrierSkyswordHit" : "AircraftCarrierSkyswordSink";
                    break;
                case ShipType.Decoy:
                    scene = GetDecoyKilledScene(((DecoyShip)ship).MimicryShip.Type, out name);
                    break;
                case ShipType.Reinforcement:
                    // As in ShowHitOnShip, a reinforcement's first hit plays ReinforcementShot
                    // followed by the cruiser sky-sword hit under one index.
                    if (ship.NumberOfHits == 1)
                    {
                        return this.PlayCutScenes(new List<CutsceneInfo>
                            {
                                cutScenes.ReinforcementShot,
                                cutScenes.CruiserSkyswordHit
                            });
                    }

                    scene = ship.Alive ? this.cutScenes.CruiserSkyswordHit : this.cutScenes.CruiserSkyswordSink;
                    name = ship.Alive ? "CruiserSkyswordHit" : "CruiserSkyswordSink";
                    break;
            }

            return this.PlayCutScene(scene, name);
        }

        /// <summary>
        /// Always shows the sunk scene for the type and ignores the ship's state. Decoy and
        /// TypesCount return -1 directly, so unlike the null-scene path of PlayCutScene nothing is
        /// logged.
        /// </summary>
        private int ShowSupernovaHitScene(ShipType shipType)
        {
            switch (shipType)
            {
                case ShipType.Destroyer:
                    return PlayCutScene(this.cutScenes.SupernovaSunkDestroyer, "SupernovaSunkDestroyer");
                case ShipType.Cruiser:
                case ShipType.Reinforcement:
                    return PlayCutScene(this.cutScenes.SupernovaSunkCruiser, "SupernovaSunkCruiser");
                case ShipType.Submarine:
                    return PlayCutScene(this.cutScenes.SupernovaSunkSubmarine, "SupernovaSunkSubmarine");
                case ShipType.Battleship:
                    return PlayCutScene(this.cutScenes.SupernovaSunkBattleship, "SupernovaSunkBattleship");
                case ShipType.AircraftCarrier:
                    return PlayCutScene(this.cutScenes.SupernovaSunkAircraftCarrier, "SupernovaSunkAircraftCarrier");
                default:
                    return this.UnusedIndexesAnimation;
            }
        }

        /// <summary>
        /// Example: after 9998 calls the counter is 9998, the next call returns 9999, and the call
        /// after that returns (9999 + 1) % 10000 = 0.
        /// </summary>
        private int GetNewIndex()
        {
            lock (this.indexLocker)
            {
                // The lock keeps the read, increment and write together, so concurrent callers
                // cannot receive the same index.
                this.indexAnimation = (this.indexAnimation + 1) % (10000);
                return this.indexAnimation;
            }
        }

        /// <summary>
        /// Wraps one scene in a list. A null scene gives an empty list and so -1. The name is used
        /// only in the log message, which is written only while cut scenes are on.
        /// </summary>
        private int PlayCutScene(CutsceneInfo scene, string name)
        {
            var listOfScenes = new List<CutsceneInfo>();

            if (scene != null)
            {
                listOfScenes.Add(scene);
            }
            else if (IsShow)
            {
                Logger.Log(string.Format("Cut scene not found: '{0}'", name), LoggerActor.Mobile);
            }

            return this.PlayCutScenes(listOfScenes);
        }

        private int PlayCutScenes(List<CutsceneInfo> scenes)
        {
            // Returns -1 before any index is taken, so an empty request neither hides the HUD nor
            // touches the dictionary.
            if (scenes == null || scenes.Count == 0)
            {
                return this.UnusedIndexesAnimation;
            }

            var currentIndex = GetNewIndex();

            lock (this.colectionLocker)
            {
                // Dictionary.Add throws if the key is already present, so an index must have been
                // removed by EndShowCutScene before the counter wraps back to it 10000 allocations
                // later.
                this.playingAnimations.Add(currentIndex, currentIndex);
            }

            // The index is registered before playback starts, so CheckPlayingAnimation already
            // reports it while SceneManager runs the scenes.
            if (this.IsShow)
            {
                this.hudManager.SetVisible(false);
                // EndShowCutScene is passed as the callback along with currentIndex, and it reads
                // the index back from the event's Value as an int.
                SceneManager.Instance.Play(scenes, false, this.EndShowCutScene, currentIndex, false);
            }
            else
            {
                // With cut scenes off, playback is skipped and completion runs on this thread: the
                // HUD is made visible and the index removed before the index is returned.
                EndShowCutScene(this, new EventArgs<object>(currentIndex));
            }

            // Callers keep this value to poll CheckPlayingAnimation. It is never -1 on this path.
            return currentIndex;
        }

        /// <summary>
        /// Completion handler for both paths of PlayCutScenes. It always restores the HUD and then
        /// unregisters the finished index.
        /// </summary>
        private void EndShowCutScene(object sender, EventArgs<object> systemData)
        {
            this.hudManager.SetVisible(true);

            // Value must hold a boxed int, or this cast throws. Removing an index that is not
            // present leaves the dictionary unchanged.
            var animationId = (int)systemData.Value;
            lock (this.colectionLocker)
            {
                this.playingAnimations.Remove(animationId);
            }
        }
    }
}
