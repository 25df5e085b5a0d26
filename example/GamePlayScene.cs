// Scene 2, GamePlay: a round against waves of soldiers and vehicles.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Effects;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Season order here is the index order of every array Seasonal builds: 0 is spring, 1 snow
        /// and 2 autumn, alike for the terrain, building, wall, ruins, truck, SUV and enemy
        /// textures set in GamePlay.
        /// </summary>
        static readonly string[] SeasonNames = { "spring", "snow", "autumn" };

        /// <summary>
        /// Joins season and word with an underscore, so Seasonal("terrain") asks Tex for
        /// "spring_terrain", "snow_terrain" and "autumn_terrain", in that order.
        /// </summary>
        static Texture[] Seasonal(string what) { return SeasonNames.Select(s => Tex(s + "_" + what)).ToArray(); }

        /// <summary>
        /// Each material is looked up by the object name plus its index, so Mesh("Suv", "Suvs", 5)
        /// asks Mat for "Suv0" to "Suv4"; a count of 0 leaves the renderer with an empty array.
        /// </summary>
        static MeshRenderer Mesh(string name, string tag, int materials, Transform parent = null)
        {
            MeshRenderer renderer = Go(name, parent, tag).AddComponent<MeshRenderer>();
            renderer.materials = Enumerable.Range(0, materials).Select(i => Mat(name + i)).ToArray();
            return renderer;
        }

        /// <summary>A place with the child point the scripts head for.</summary>
        static GameObject Spot(string name, Transform parent, Vector3 position)
        {
            GameObject spot = Go(name, parent);
            spot.transform.position = position;
            // The offset is local to the spot, whose position is already set, so with unrotated
            // parents a spot at (-6, 0, 30) has its Point at (-6, 0, 28).
            Go("Point", spot.transform).transform.localPosition = new Vector3(0, 0, -2);
            return spot;
        }

        /// <summary>
        /// Waypoints take world positions and are named Waypoint0, Waypoint1 and on, in the order
        /// passed; truck paths get two, SUV and helicopter paths one, and no points leaves only the
        /// PathManager.
        /// </summary>
        static GameObject Path(string name, Transform parent, params Vector3[] points)
        {
            GameObject path = Go(name, parent);
            path.AddComponent<PathManager>();
            for (int i = 0; i < points.Length; i++) Go("Waypoint" + i, path.transform).transform.position = points[i];
            return path;
        }

        /// <summary>
        /// GamePlay builds one bullet prefab and passes it to all soldier prefabs and both vehicle
        /// gunners, so a change here reaches every shooter; its DamageBase is set to ignore the
        /// "Enemy" tag, which every soldier prefab carries.
        /// </summary>
        static GameObject BulletPrefab()
        {
            return EngineHost.Prefab(() =>
            {
                GameObject go = Go("Bullet");
                go.AddComponent<Rigidbody>().useGravity = false;
                MoverBullet mover = go.AddComponent<MoverBullet>();
                mover.Lifetime = 3;
                go.AddComponent<DamageBase>().IgnoreTag = new[] { "Enemy" };
                return go;
            });
        }

        /// <summary>
        /// Type and destination go to Enemy_Controller unchanged; GamePlay passes (0, 1) and (2, 1)
        /// for roaming soldiers, (2, 4) for static ones and (0, 2) for hidden ones.
        /// </summary>
        static GameObject SoldierPrefab(string name, int type, int destination, GameObject bullet)
        {
            return EngineHost.Prefab(() =>
            {
                GameObject go = Go(name, null, "Enemy");
                go.AddComponent<Animator>();
                go.AddComponent<NavMeshAgent>();
                go.AddComponent<BoxCollider>();
                go.AddComponent<AudioSource>();
                Enemy_Controller soldier = go.AddComponent<Enemy_Controller>();
                soldier.EnemyType = type;
                soldier.EnemyDestination = destination;
                soldier.Bullet = bullet;
                soldier.EnemyFire = Sound("fire");
                // Enumerable.Range(1, 4) yields 1, 2, 3 and 4, so the clips are die1 to die4, not
                // die0 to die3.
                soldier.EnemyDie = Enumerable.Range(1, 4).Select(i => Sound("die" + i)).ToArray();
                soldier.DestroyedBody = Go("GameObject", go.transform);
                Go("genSWAT_LOD0", soldier.DestroyedBody.transform).AddComponent<MeshRenderer>();
                soldier.DeadBody = Inactive(Go("DeadBody (1)", go.transform));
                Go("genSWAT_LOD0", Go("GameObject", soldier.DeadBody.transform).transform).AddComponent<MeshRenderer>();
                // The five living weapons, Weapon0 to Weapon4, go through Inactive and each gets a
                // Nosel child; the DeadBody's five of the same names do neither.
                soldier.EnemyWeapon = Enumerable.Range(0, 5).Select(i => Inactive(Go("Weapon" + i, go.transform))).ToArray();
                foreach (GameObject weapon in soldier.EnemyWeapon) Go("Nosel", weapon.transform);
                soldier.DeadBody_Weapon = Enumerable.Range(0, 5).Select(i => Go("Weapon" + i, soldier.DeadBody.transform)).ToArray();
                soldier.EnemyLife = UI("Life", go.transform);
                Go("MuzzleFlash", go.transform, "Enemy_MuzzleFlash");
                return go;
            });
        }

        /// <summary>
        /// The tag picks the extras: "Hummer" adds the five-material Humvee mesh, "Heli" adds a
        /// Body, Rotor and BackRotor, and any other tag gets only the shared parts. GamePlay tags
        /// its Suv "Hummer". The HumV_Gunner sits on a child named Gunner, which is where the
        /// path-end handler in GamePlay finds it.
        /// </summary>
        static GameObject VehiclePrefab(string name, string tag, GameObject bullet)
        {
            return EngineHost.Prefab(() =>
            {
                GameObject go = Go(name, null, tag);
                go.AddComponent<hoMove>().speed = 20;
                go.AddComponent<BoxCollider>();
                // The mesh child stays "Untagged", and its materials are
                // "Sand_Level_Design:Humvee0" to "Sand_Level_Design:Humvee4".
                if (tag == "Hummer") Mesh("Sand_Level_Design:Humvee", "Untagged", 5, go.transform);
                if (tag == "Heli") Go("Body", go.transform);
                GameObject gunnerObj = Go("Gunner", go.transform);
                gunnerObj.AddComponent<AudioSource>();
                HumV_Gunner gunner = gunnerObj.AddComponent<HumV_Gunner>();
                gunner.Bullet = bullet;
                gunner.FireSound = Sound("fire");
                gunner.HG_FirePos = Go("FirePos", gunnerObj.transform);
                gunner.Gunner = Go("Soldier", gunnerObj.transform);
                gunner.EnemyLife = UI("Life", gunnerObj.transform);
                gunner.ExplosionFire = Inactive(Go("Fire", go.transform));
                if (tag == "Heli")
                {
                    gunner.Heli_Rotar = Go("Rotor", go.transform);
                    gunner.Heli_BackRotar = Go("BackRotor", go.transform);
                }
                gunner.Explosion = Inactive(Go("Explosion", go.transform));
                ExplosionObject blast = gunner.Explosion.AddComponent<ExplosionObject>();
                blast.Prefab = EngineHost.Prefab(() => Go("Debris"));
                // The Rigidbody and BoxCollider go on the object that EngineHost.Prefab returned,
                // after its builder has run, not inside the builder.
                blast.Prefab.AddComponent<Rigidbody>();
                blast.Prefab.AddComponent<BoxCollider>();
                blast.Num = 5;
                blast.Scale = 1;
                blast.Force = new Vector3(100, 100, 100);
                blast.Sounds = new[] { Sound("explosion") };
                gunner.Explosion.AddComponent<ExplosionPhysicsForce>();
                gunner.Explosion.AddComponent<Light>().intensity = 4;
                gunner.Explosion.AddComponent<FlashLight>();
                return go;
            });
        }

        static GameObject PauseMenuPrefab()
        {
            return EngineHost.Prefab(() =>
            {
                GameObject go = UI("PauseMenu", null, 600, 400);
                go.AddComponent<AudioSource>();
                PauseMenu menu = go.AddComponent<PauseMenu>();
                menu.click = Sound("click");
                menu.SensitivitySlider = UI("Sensitivity", go.transform).AddComponent<Slider>();
                return go;
            });
        }

        /// <summary>
        /// Derives one level from its number and its wave shape, each wave having moving plus still
        /// soldiers. Economy(1, 2, 2, 1) gives 2 × 3 = 6 for TotalEnemies and CountPerLevel, 4
        /// moving, 2 static, and KillXP 5 × 2 × 3 = 30; from the level it gives Gold 1, Cash 200,
        /// Score 1000 and LevelXP 50. Economy(5, 2, 5, 2) gives 14 total, 10 moving, 4 static and
        /// KillXP 70. The one Soldier entry keeps killReward 10 and XP 5 at every level.
        /// </summary>
        static EconomyManager.Economy Economy(int level, int waves, int moving, int still)
        {
            return new EconomyManager.Economy
            {
                Level = level,
                enemy = new[] { new EconomyManager.Enemy { EnemyName = "Soldier", killReward = 10, CountPerLevel = waves * (moving + still), XP = 5 } },
                Leveldesign = new EconomyManager.LevelDesign
                {
                    Gold = level, Cash = 200 * level, Score = 1000 * level, LevelXP = 50 * level, KillXP = 5 * waves * (moving + still),
                    NoOfWaves = waves, MovingEnemies = waves * moving, StaticEnemies = waves * still, TotalEnemies = waves * (moving + still),
                },
            };
        }

        /// <summary>
        /// The rig object is its own Rotation; the camera and model are separate objects named
        /// after it, such as "Machine_GunCamera" and "Machine_GunModel". The minimumX and maximumX
        /// limits are -60 and 60.
        /// </summary>
        static MouseLookingMachine Machine(string name)
        {
            GameObject go = Go(name);
            MouseLookingMachine machine = go.AddComponent<MouseLookingMachine>();
            machine.Rotation = go;
            machine.Cam = Go(name + "Camera");
            machine.OtherObject = Go(name + "Model");
            machine.minimumX = -60;
            machine.maximumX = 60;
            return machine;
        }

        /// <summary>
        /// Order matters here: later blocks take references made by earlier ones. For example, the
        /// spawner reads the WeaponController off Player with GetComponent, which gives null if
        /// that component is added afterwards. The static path-end handler is set last.
        /// </summary>
        public static void GamePlay()
        {
            Transform canvas = UI("Canvas", null, 1280, 720).transform;
            GameObject bullet = BulletPrefab();

            GameObject controllerObj = Go("GamePlayController");
            controllerObj.AddComponent<NavMeshAgent>();
            controllerObj.AddComponent<AudioSource>();
            GamePlayController gpc = controllerObj.AddComponent<GamePlayController>();
            gpc.click = Sound("click");
            gpc.Musics = Add<AudioSource>("Music");
            gpc.Musics.clip = Sound("gameplay_music");
            gpc.pauseMenu = PauseMenuPrefab();
            gpc.LoadingObj = LoadingPrefab();
            gpc.CanvasObj = canvas.gameObject;
            gpc.ControllerObj = UI("Controls", canvas);
            gpc.blacky = Picture("Blacky", canvas);
            gpc.GameOver_Image = UI("GameOverImage", canvas);
            gpc.GameOver_Image.AddComponent<Animator>();
            gpc.GameTimerTxt = Label("Timer", canvas);
            gpc.hitText = Label("Hit", canvas);
            gpc.targetText = Label("Target", canvas);
            gpc.progressTxt = Label("TargetLabel", canvas);
            gpc.scoreTxt = Label("Score", canvas);
            // The overlay starts at alpha 1 on its CanvasGroup, so Host.Show counts it as visible
            // until that alpha drops to 0 or less.
            FadeOut fade = UI("FadeOut", canvas).AddComponent<FadeOut>();
            fade.gameObject.AddComponent<CanvasGroup>().alpha = 1;
            fade.fadeOut = true;
            fade.speed = 0.5f;

            // The "Player" tag is on PlayerBody at (0, 1, 0), not on Player, and PlayerBody is
            // what the spawner receives as its Player.
            GameObject player = Go("Player");
            player.AddComponent<WeaponController>();
            Add<WeaponLauncher>("WeaponLauncher", player.transform);
            GameObject body = Go("PlayerBody", null, "Player");
            body.transform.position = new Vector3(0, 1, 0);
            Machine("Machine_Gun");
            Machine("RocketLauncher");

            SceneManager look = Add<SceneManager>("SceneManager");
            look.TerrainTexture = Seasonal("terrain");
            look.Buildings_Texture = Seasonal("building");
            look.Walls_Texture = Seasonal("wall");
            look.Ruins_Textures = Seasonal("ruins");
            look.Truck_Textures = Seasonal("truck");
            look.Suv_Texture = Seasonal("suv");
            look.EnemyTexture = Seasonal("enemy");
            look.spring = Mat("spring");
            look.spring_dusk = Mat("spring_dusk");
            look.snow = Mat("snow");
            look.snow_dusk = Mat("snow_dusk");
            look.autumn = Mat("autumn");
            look.autumn_dusk = Mat("autumn_dusk");
            // Only Terrain and QuadTerrain are kept on SceneManager; the other five meshes are
            // only made and tagged, Ruins with two materials and Suv with five.
            look.Terrain = Mesh("Terrain", "Untagged", 1).gameObject;
            look.QuadTerrain = Mesh("QuadTerrain", "Untagged", 1).gameObject;
            Mesh("Building", "Building", 1);
            Mesh("Wall", "Wall", 1);
            Mesh("Ruins", "Ruins", 2);
            Mesh("Truck", "Trucks", 1);
            Mesh("Suv", "Suvs", 5);

            GameObject economyObj = Go("EconomyManager");
            EconomyManager economy = economyObj.AddComponent<EconomyManager>();
            // There are six levels, numbered 1 to 6. Level 4, for example, has 3 waves of 3 moving
            // and 1 still soldier, 12 in all, and level 6 has 2 waves of 6 and 2, 16 in all.
            economy.economymanager = new[]
            {
                Economy(1, 2, 2, 1), Economy(2, 2, 3, 1), Economy(3, 2, 3, 2),
                Economy(4, 3, 3, 1), Economy(5, 2, 5, 2), Economy(6, 2, 6, 2),
            };
            // There are ten ascending thresholds starting at 0; from 500 on, each is double the
            // one before.
            economy.LevelXPThreshold = new[] { 0, 100, 250, 500, 1000, 2000, 4000, 8000, 16000, 32000 };
            GameObject won = Inactive(UI("WonPopup", canvas, 600, 400));
            economy.popup = new EconomyManager.PopUp
            {
                PopUpObject = won,
                Coin = Label("Gold", won.transform),
                Cash = Label("Cash", won.transform),
                XP = Label("XP", won.transform),
                Level = Label("XPLevel", won.transform),
                LevelBar = Label("LevelBar", won.transform),
                XPBar = Label("XPBar", won.transform),
                LevelNumber = Label("Level", won.transform),
                Home = Press("Home", won.transform),
                Replay = Press("Replay", won.transform),
            };

            GameObject spawnerObj = Go("EnemySpawner");
            EnemySpawnerManager spawner = spawnerObj.AddComponent<EnemySpawnerManager>();
            spawner.ecomanager = economy;
            spawner.GPC = gpc;
            spawner.controller = player.GetComponent<WeaponController>();
            spawner.Player = body;
            spawner.ProgressValue = Label("Kills", canvas);
            spawner.RemainingValue = Label("Remaining", canvas);
            // Three areas stand side by side at x = (a - 1) × 40, that is -40, 0 and 40. In each
            // area, seven covers run along z = 30 at x + 4i - 6, so the middle area has them at
            // -6, -2, 2, 6, 10, 14 and 18. Two static spots stand at height 4 and z = 40, at x - 4
            // and x + 4. The hidden spot is at z = 35 and the SpawnAgain spot at z = 60, both at
            // x.
            spawner.spawnpoints = Enumerable.Range(0, 3).Select(a =>
            {
                Transform area = Go("Area" + a, spawnerObj.transform).transform;
                float x = (a - 1) * 40;
                return new EnemySpawnerManager.SpawnPoints
                {
                    Covers = Enumerable.Range(0, 7).Select(i => Spot("Cover" + i, area, new Vector3(x + 4 * i - 6, 0, 30))).ToArray(),
                    Static = Enumerable.Range(0, 2).Select(i => Spot("Static" + i, area, new Vector3(x + 8 * i - 4, 4, 40))).ToArray(),
                    HidenApear = new[] { Spot("Hidden0", area, new Vector3(x, 0, 35)) },
                    SpawnAgainPoint = Spot("SpawnAgain", area, new Vector3(x, 0, 60)),
                };
            }).ToArray();
            // Truck spawns use the same three x values as the areas, at z = 100, and each truck
            // path runs from z = 80 to z = 60 on its x.
            spawner.TruckSpawnPoint = Enumerable.Range(0, 3).Select(a => Spot("TruckSpawn" + a, spawnerObj.transform, new Vector3((a - 1) * 40, 0, 100))).ToArray();
            spawner.Truck_Paths = Enumerable.Range(0, 3).Select(a => Path("TruckPath" + a, spawnerObj.transform, new Vector3((a - 1) * 40, 0, 80), new Vector3((a - 1) * 40, 0, 60))).ToArray();
            // Six SUV lanes sit at x = i × 10 - 25, that is -25, -15, -5, 5, 15 and 25, with
            // spawns at z = 90 and one-waypoint paths at z = 50. Helicopters use the same x
            // values, spawning at height 30 and z = 120 with path points at height 20 and z = 60.
            spawner.Suv_SpawnPoints = Enumerable.Range(0, 6).Select(i => Spot("SuvSpawn" + i, spawnerObj.transform, new Vector3(i * 10 - 25, 0, 90))).ToArray();
            spawner.Suv_DesPoints = Enumerable.Range(0, 6).Select(i => Path("SuvPath" + i, spawnerObj.transform, new Vector3(i * 10 - 25, 0, 50))).ToArray();
            spawner.Heli_SpawnPoints = Enumerable.Range(0, 6).Select(i => Spot("HeliSpawn" + i, spawnerObj.transform, new Vector3(i * 10 - 25, 30, 120))).ToArray();
            spawner.Heli_Destination = Enumerable.Range(0, 6).Select(i => Path("HeliPath" + i, spawnerObj.transform, new Vector3(i * 10 - 25, 20, 60))).ToArray();
            spawner.EnemiesPrefeb = new[] { SoldierPrefab("Soldier", 0, 1, bullet), SoldierPrefab("Soldier", 2, 1, bullet) };
            spawner.StaticEnemiesPrefebs = new[] { SoldierPrefab("Soldier_Static", 2, 4, bullet) };
            spawner.HideEnemies = new[] { SoldierPrefab("Soldier_Hidden", 0, 2, bullet) };
            // The truck prefab is built bare and gets its hoMove at speed 20 after
            // EngineHost.Prefab returns; its "Trucks" tag is what the path-end handler below
            // tests.
            spawner.Truck = EngineHost.Prefab(() => Go("Truck", null, "Trucks"));
            spawner.Truck.AddComponent<hoMove>().speed = 20;
            spawner.Suv = VehiclePrefab("Suv", "Hummer", bullet);
            spawner.Heli = VehiclePrefab("Heli", "Heli", bullet);

            // The vehicles' path-end events, as their prefabs wire them: a truck brings out the next
            // wave, a gunner gets ready to fire.
            hoMove.pathEnded = mover =>
            {
                // GetComponentInChildren searches the mover's own object too, and it finds the
                // gunner on the Gunner child of SUVs and helicopters. The tag test runs first, so
                // a "Trucks" mover never reaches the gunner branch, and a mover with neither the
                // tag nor a gunner does nothing. Assigning the static field with = replaces any
                // handler it held before, each time GamePlay runs.
                HumV_Gunner gunner = mover.GetComponentInChildren<HumV_Gunner>();
                if (mover.tag == "Trucks") EnemySpawnerManager.Instance.BringOut_Enemies();
                else if (gunner != null) gunner.Ready = true;
            };
        }
    }
}
