/*
 * Checks the gameplay scene by what a player would see, using Session to start it and drive it. It
 * covers season looks and skybox keys, enemy waves and vehicles, soldier and gunner behaviour,
 * score, timer, pause, gun drag, bullets and blasts, the economy and the singleton. Most tests
 * call Levels and then Play to reach GamePlay, then pass Run commands such as wait, frames, key,
 * touch, send and collide. They then check objects, Text contents and PlayerPrefs. Any saved state
 * a test needs, such as an unlocked season or completed levels, is written to PlayerPrefs before
 * Levels.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Effects;
using Xunit;

namespace Tests
{
    public class GamePlayTests
    {
        /// <summary>
        /// Used by the wave, soldier and gunner tests to count enemies, vehicles and bullets by
        /// tag.
        /// </summary>
        static GameObject[] Tagged(string tag) { return GameObject.FindGameObjectsWithTag(tag); }

        [Fact]
        public void EachSeasonHasItsLookAndKeysStepTheSkybox()
        {
            using (var game = new Session())
            {
                // Written before Levels so the Autumn choice made there already sees the season as
                // unlocked.
                PlayerPrefs.SetString("autumn", "unlocked");
                game.Levels("Autumn");
                game.Play();
                // Either autumn skybox is accepted, because this test does not fix which one is
                // shown at start.
                Assert.Contains(RenderSettings.skybox.name, new[] { "autumn", "autumn_dusk" });
                Assert.Equal("autumn_terrain", game.Find<MeshRenderer>("Terrain").material.mainTexture.name);
                Assert.Equal("autumn_building", game.Find<MeshRenderer>("Building").material.mainTexture.name);
                // The ruins and the SUV carry several materials, and only slot 1 of the ruins and
                // slot 4 of the SUV are expected to take the season texture.
                Assert.Equal("autumn_ruins", game.Find<MeshRenderer>("Ruins").materials[1].mainTexture.name);
                Assert.Equal("autumn_suv", game.Find<MeshRenderer>("Suv").materials[4].mainTexture.name);
                Assert.Equal("autumn_enemy", game.Find<MeshRenderer>("Soldier_Static(Clone)/GameObject/genSWAT_LOD0").material.mainTexture.name);

                // Alpha1 jumps straight to spring, and each Alpha2 press then steps the skybox on
                // by one.
                game.Run("key Alpha1");
                Assert.Equal("spring", RenderSettings.skybox.name);
                // The two commands in one Run count as two steps, so two steps from spring reach
                // snow.
                game.Run("key Alpha2", "key Alpha2");
                Assert.Equal("snow", RenderSettings.skybox.name);
                // Five more steps, seven in all from spring, are expected to land on autumn_dusk.
                for (int i = 0; i < 5; i++) game.Run("key Alpha2");
                Assert.Equal("autumn_dusk", RenderSettings.skybox.name);
            }
        }

        [Fact]
        public void WavesCountKillsBringTrucksSuvsAndHelicoptersAndTheLastKillWins()
        {
            using (var game = new Session())
            {
                // With 7 levels recorded as complete, Play is expected to start level index 6.
                // Winning that level moves CurrentLevel on to 7.
                PlayerPrefs.SetInt("SpringSniper_LevelComp", 7);
                game.Levels();
                // The objective is read on the level screen, before Play. Its digits are later
                // matched to the Remaining counter in play: an objective whose only number is 20
                // gives "20".
                string objective = game.Text("Canvas/LevelSelection/Objective");
                game.Play();
                Assert.Equal(6, PlayerPrefs.GetInt("CurrentLevel"));
                Assert.Equal(8, Tagged("Enemy").Length);
                EnemySpawnerManager spawner = game.Find<EnemySpawnerManager>("EnemySpawner");
                // The spawn area in use is picked by the player's WeaponController.tempo. The
                // first static and hidden soldiers must stand on that area's first points.
                var area = spawner.spawnpoints[game.Find<WeaponController>("Player").tempo];
                Assert.Equal(area.Static[0].transform.position, GameObject.Find("Soldier_Static(Clone)").transform.position);
                Assert.Equal(area.HidenApear[0].transform.position, GameObject.Find("Soldier_Hidden(Clone)").transform.position);
                Assert.Equal(new string(objective.Where(char.IsDigit).ToArray()), game.Text("Canvas/Remaining"));
                int kills = 0;
                // Each pass kills one enemy until the scene leaves GamePlay. The cap of 30 ends
                // the loop if the win never comes, and the check on 20 kills below then fails.
                while (Application.loadedLevelName == "GamePlay" && kills < 30)
                {
                    Enemy_Controller soldier = Object.FindObjectsOfType<Enemy_Controller>().FirstOrDefault(s => !s.Dead);
                    HumV_Gunner gunner = Object.FindObjectsOfType<HumV_Gunner>().FirstOrDefault(g => !g.Die_Check);
                    // A living gunner is killed first. Otherwise a soldier takes 10 damage, which
                    // the cover test shows is a full life (4 points, then 6 more, kill).
                    if (gunner != null) gunner.Die();
                    else if (soldier != null) soldier.gameObject.SendMessage("Damage", 10);
                    else
                    {
                        // With no living target, one second passes so the next wave can spawn, and
                        // continue skips the kill count.
                        game.Run("wait 1");
                        continue;
                    }
                    kills++;
                    // Each vehicle is checked just after the kill that should bring it: the hummer
                    // after 7, the truck after 8 and the helicopter after 9. Each must be the only
                    // one of its kind.
                    if (kills == 8) Assert.Single(Tagged("Trucks"), t => t.name == "Truck(Clone)");
                    if (kills == 7) Assert.Single(Tagged("Hummer"));
                    if (kills == 9) Assert.Single(Tagged("Heli"));
                    // The HUD is compared only below 20, because the 20th kill is expected to end
                    // the level.
                    if (kills < 20) Assert.Equal(kills.ToString(), game.Text("Canvas/Kills"));
                    // One frame lets the game react to the kill before the next target is picked.
                    game.Run("frames 1");
                }
                Assert.Equal(20, kills);
                Assert.Equal(7, PlayerPrefs.GetInt("CurrentLevel"));
                // After six seconds the win has been recorded as GameUp and the main scene is
                // loaded.
                game.Run("wait 6");
                Assert.Equal("GameUp", PlayerPrefs.GetString("GameStatus"));
                Assert.Equal("Main", Application.loadedLevelName);
            }
        }

        [Fact]
        public void SoldiersTakeCoverAttackFireAtThePlayerAndDie()
        {
            using (var game = new Session())
            {
                game.Levels();
                game.Play();
                // Killing every soldier on the field lets the next ones come. After 3.5 s a moving
                // Soldier(Clone) is expected to be alert and walking.
                foreach (Enemy_Controller first in Object.FindObjectsOfType<Enemy_Controller>()) first.gameObject.SendMessage("Damage", 10);
                game.Run("wait 3.5");
                Enemy_Controller soldier = Object.FindObjectsOfType<Enemy_Controller>().First(s => s.name == "Soldier(Clone)");
                Assert.True(soldier.Alert);
                Animator animator = soldier.GetComponent<Animator>();
                Assert.True(animator.GetBool("Walk"));
                game.Run("wait 3");
                Assert.True(soldier.Movement_Check);
                // Within 3 s more the soldier has reached its destination point, to within 1 unit.
                Assert.True(Vector3.Distance(soldier.transform.position, soldier.Des_Pos.transform.position) <= 1f);
                game.Run("wait 3.2");
                Assert.True(animator.GetBool("TakeCover"));

                // A pistol shot is fired by hand. The single enemy bullet must face the
                // PlayerBody: its forward and the direction to the player differ by less than
                // 0.01.
                soldier.Call_Player_Pistol_Muzzle();
                GameObject bullet = Tagged("EnemyBullet").Single();
                Vector3 towardsPlayer = (GameObject.Find("PlayerBody").transform.position - bullet.transform.position).normalized;
                Assert.True(Vector3.Distance(bullet.transform.forward, towardsPlayer) < 0.01f);

                soldier.Damage(4);
                // 4 damage shrinks the life bar to 0.8 for type 0 and to 0.9 for other types, so
                // type 0 loses 0.05 per point and the others 0.1. The check uses 3 decimal places.
                Assert.Equal(soldier.EnemyType == 0 ? 0.8f : 0.9f, soldier.EnemyLife.transform.localScale.x, 3);
                Assert.False(soldier.Dead);
                // 4 + 6 = 10 damage in all kills the soldier.
                soldier.Damage(6);
                Assert.True(soldier.Dead);
                // The kill count and the daily and game deer counters also include the soldiers
                // killed at the start.
                Assert.Equal("4", game.Text("Canvas/Kills"));
                Assert.Equal(4, GameConstants.getDailyDeer());
                Assert.Equal(4, GameConstants.getGameDeer());
                // Assert.False on the object uses Unity's bool conversion of objects, which is
                // false once the object is destroyed.
                game.Run("wait 2.1");
                Assert.False(soldier);
            }
        }

        [Fact]
        public void GunnersFireBurstsTakeBulletDamageAndExplodeWhenKilled()
        {
            using (var game = new Session())
            {
                game.Levels();
                game.Play();
                // The SUV is called in through the spawner, and 2.2 s later its gunner should be
                // ready to fire.
                game.Run("send EnemySpawner BringOut_Suv", "wait 2.2");
                HumV_Gunner gunner = Object.FindObjectsOfType<HumV_Gunner>().Single();
                Assert.True(gunner.Ready);
                // The oneShots reference is taken once and read again after each wait, so each
                // check sees the total so far.
                var shots = gunner.GetComponent<AudioSource>().oneShots;
                game.Run("wait 2.8");
                // A first burst of 21 shots comes within 2.8 s. Through the next second the count
                // stays at 21, and 4 s later a second burst brings it to 42.
                Assert.Equal(21, shots.Count);
                Assert.NotEmpty(Tagged("EnemyBullet"));
                game.Run("wait 1");
                Assert.Equal(21, shots.Count);
                game.Run("wait 4");
                Assert.Equal(42, shots.Count);

                // Two bare objects stand for the player's shots: one carries the Bullet tag, and
                // the other carries only the rocket's clone name.
                new GameObject("PlayerBullet") { tag = "Bullet" };
                new GameObject("bullet_minirocket(Clone)");
                game.Run("collide PlayerBullet Suv(Clone)/Gunner");
                // One plain bullet takes 0.02 off the gunner's life bar, from 1 to 0.98.
                Assert.Equal(0.98f, gunner.EnemyLife.transform.localScale.x, 3);
                // A single rocket hit kills the gunner outright and counts as kill 1.
                game.Run("collide bullet_minirocket(Clone) Suv(Clone)/Gunner");
                Assert.True(gunner.Die_Check);
                Assert.Equal("1", game.Text("Canvas/Kills"));
                game.Run("wait 2.1");
                // 2.1 s after the kill there are 5 debris bodies, and the explosion light has
                // faded below intensity 4.
                Assert.Equal(5, GameObject.FindObjectsOfType<Rigidbody>().Count(r => r.name == "Debris(Clone)"));
                Light flash = gunner.Explosion.GetComponent<Light>();
                Assert.True(flash.intensity < 4);
                game.Run("wait 2");
                // Two seconds later the hummer and all the debris have been removed.
                Assert.Empty(Tagged("Hummer"));
                Assert.DoesNotContain(GameObject.FindObjectsOfType<Rigidbody>(), r => r.name == "Debris(Clone)");
            }
        }

        [Fact]
        public void GameFlowKeepsScoreBonusHitTextAndTimerAndGameOverGoesBackToMain()
        {
            using (var game = new Session())
            {
                game.Levels();
                game.Play();
                // The music is expected to be playing as soon as Play returns.
                Assert.True(game.Find<AudioSource>("Music").isPlaying);
                // These commands call the controller's handlers directly, and the 1.1 s wait lets
                // the timer and HUD update.
                game.Run("send GamePlayController getCountForAnimal", "send GamePlayController getScore 120", "send GamePlayController getScore 30",
                    "send GamePlayController addBonus 15", "send GamePlayController getHitPoint Head", "wait 1.1");
                Assert.Equal("2:28", game.Text("Canvas/Timer"));
                Assert.Equal("2", game.Text("Canvas/Target"));
                Assert.Equal("Deer(s) Remaining", game.Text("Canvas/TargetLabel"));
                // The two getScore calls add up, 120 + 30 = 150, both on screen and in
                // PlayerGameScore. The bonus of 15 is kept apart in LevelBonus.
                Assert.Equal("150", game.Text("Canvas/Score"));
                Assert.Equal("Head Shot", game.Text("Canvas/Hit"));
                Assert.Equal(150, PlayerPrefs.GetInt("PlayerGameScore"));
                Assert.Equal(15, PlayerPrefs.GetInt("LevelBonus"));

                // GameOver disables the player's weapon and starts the game-over animation before
                // any scene change.
                game.Run("send GamePlayController GameOver", "wait 1.1");
                Assert.False(game.Find<WeaponController>("Player").enabled);
                Assert.True(game.Find<Animator>("Canvas/GameOverImage").GetBool("GameOver"));
                // After 4 s more the main scene is loaded. GameStatus reads GameOver and
                // SpringSniper_LevelComp reads 2.
                game.Run("wait 4");
                Assert.Equal("Main", Application.loadedLevelName);
                Assert.Equal("GameOver", PlayerPrefs.GetString("GameStatus"));
                Assert.Equal(2, PlayerPrefs.GetInt("SpringSniper_LevelComp"));
            }
        }

        [Fact]
        public void PauseStopsTheGameWithSoundsOnOrOffAndResumeGoesOn()
        {
            using (var game = new Session())
            {
                game.Levels();
                game.Play();
                // Pause sets timeScale to 0, yet frames still advance, so the menu's effects can
                // be checked.
                game.Run("send GamePlayController Hud pause", "frames 1");
                Assert.Equal(0f, Time.timeScale);
                // With sounds on, the pause plays one click.
                Assert.Single(game.Find<AudioSource>("GamePlayController").oneShots);
                game.Run("send Canvas/PauseMenu ClickButton resume", "frames 1");

                // With Sounds set to False, the second pause adds no new one-shot, so the count
                // stays at one.
                PlayerPrefs.SetString("Sounds", "False");
                game.Run("send GamePlayController Hud pause", "frames 1");
                Assert.Equal(0f, Time.timeScale);
                // GameObject.Find sees only active objects, so null means the Player is hidden
                // while paused.
                Assert.Null(GameObject.Find("Player"));
                Assert.True(game.Find<GamePlayController>("GamePlayController").isPause);
                Assert.Single(game.Find<AudioSource>("GamePlayController").oneShots);

                // Resume restores timeScale 1, shows the Player again and removes the pause menu.
                game.Run("send Canvas/PauseMenu ClickButton resume", "frames 1");
                Assert.Equal(1f, Time.timeScale);
                Assert.NotNull(GameObject.Find("Player"));
                Assert.Null(GameObject.Find("Canvas/PauseMenu"));
            }
        }

        [Fact]
        public void PauseMenuSetsBothGunsSensitivityAndReplaysOrGoesToMain()
        {
            using (var game = new Session())
            {
                game.Levels();
                game.Play();
                game.Run("send GamePlayController Hud pause");
                // The sensitivity slider starts at 1 when no sens value has been saved.
                Assert.Equal(1f, game.Find<Slider>("Canvas/PauseMenu/Sensitivity").value);
                // One setValue sets sensitivity on both guns, X on the machine gun and Y on the
                // rocket launcher, and saves it as sens.
                game.Run("send Canvas/PauseMenu setValue 2.5");
                Assert.Equal(2.5f, game.Find<MouseLookingMachine>("Machine_Gun").sensitivityX);
                Assert.Equal(2.5f, game.Find<MouseLookingMachine>("RocketLauncher").sensitivityY);
                Assert.Equal(2.5f, PlayerPrefs.GetFloat("sens"));

                // Replay reloads GamePlay with time running again, even though it was chosen from
                // a paused menu. The four frames give the load time.
                game.Run("send Canvas/PauseMenu ClickButton replay", "frames 4");
                Assert.Equal("GamePlay", Application.loadedLevelName);
                Assert.Equal(1f, Time.timeScale);
                // Leaving to Main from the pause menu sets GameStatus to NONE, unlike a loss or a
                // win.
                game.Run("frames 2", "send GamePlayController Hud pause", "send Canvas/PauseMenu ClickButton main", "frames 4");
                Assert.Equal("Main", Application.loadedLevelName);
                Assert.Equal("NONE", PlayerPrefs.GetString("GameStatus"));
            }
        }

        [Fact]
        public void DragTurnsTheGunWithinItsLimitsAndTheFarSideDoesNotAim()
        {
            using (var game = new Session())
            {
                game.Levels();
                game.Play();
                MouseLookingMachine gun = game.Find<MouseLookingMachine>("Machine_Gun");
                // A 100-pixel drag to the right turns the gun by 2 degrees, checked to 2 decimal
                // places.
                game.Run("touch Began 300 300", "touch Moved 400 300");
                Assert.Equal(2f, gun.rotationX, 2);
                // Each stroke lifts the finger and drags again from x 100 to 1000. The repeated
                // strokes push past the limit.
                for (int stroke = 0; stroke < 2; stroke++)
                {
                    game.Run("touch Ended 400 300", "touch Began 100 300");
                    for (int i = 0; i < 20; i++) game.Run("touch Moved 1000 300");
                }
                // rotationX is held at 60 degrees. A forward x of 0.866, which is sin 60°, shows
                // the clamp reaches the transform.
                Assert.Equal(60f, gun.rotationX);
                Assert.Equal(0.866f, gun.transform.forward.x, 2);

                float before = gun.rotationX;
                // A touch that starts at x 1200, near the right edge of the default 1280-wide
                // screen, must leave the gun where it was.
                game.Run("touch Ended 1000 300", "frames 1", "touch Began 1200 300", "touch Moved 1250 300");
                Assert.Equal(before, gun.rotationX);
            }
        }

        [Fact]
        public void BulletsFlyAndSpeedUpIgnoreTagsHoldBlastsPushAndFadesRun()
        {
            using (var game = new Session())
            {
                game.Levels();
                game.Play();
                // The soldier's bullet prefab is spawned at the origin, facing along +z.
                var bullet = (GameObject)Object.Instantiate(game.Find<Enemy_Controller>("Soldier_Static(Clone)").Bullet, Vector3.zero, Quaternion.identity);
                game.Run("wait 1");
                MoverBullet mover = bullet.GetComponent<MoverBullet>();
                // After one second the bullet has sped up to about 10.5 and passed z 9. By 3.1 s
                // in all it has been destroyed.
                Assert.Equal(10.5f, mover.Speed, 1);
                Assert.True(bullet.transform.position.z > 9f);
                game.Run("wait 2.1");
                Assert.False(bullet);

                // Enemy bullets damage the PlayerBody and ignore objects tagged Enemy.
                DamageBase damage = game.Find<Enemy_Controller>("Soldier_Static(Clone)").Bullet.GetComponent<DamageBase>();
                Assert.False(damage.DoDamageCheck(GameObject.FindWithTag("Enemy")));
                Assert.True(damage.DoDamageCheck(GameObject.Find("PlayerBody")));

                // The blast is created at the origin, so the crate 5 units away is expected to be
                // pushed along +x. The crate 50 units away is out of reach and keeps zero
                // velocity.
                var crate = new GameObject("Crate");
                crate.AddComponent<BoxCollider>();
                Rigidbody body = crate.AddComponent<Rigidbody>();
                crate.transform.position = new Vector3(5, 0, 0);
                var far = new GameObject("FarCrate");
                far.AddComponent<BoxCollider>();
                far.transform.position = new Vector3(50, 0, 0);
                Rigidbody farBody = far.AddComponent<Rigidbody>();
                new GameObject("Blast").AddComponent<ExplosionPhysicsForce>();
                game.Run("frames 3");
                Assert.True(body.velocity.x > 0);
                Assert.Equal(Vector3.zero, farBody.velocity);

                // By now the fade-out overlay has faded below half its alpha.
                Assert.True(game.Find<CanvasGroup>("Canvas/FadeOut").alpha < 0.5f);
            }
        }

        [Fact]
        public void EconomyGivesLevelTotalsFirstWinCashReplayQuarterAndXpLevels()
        {
            using (var game = new Session())
            {
                game.Levels();
                game.Play();
                EconomyManager economy = game.Find<EconomyManager>("EconomyManager");
                // Level 1 totals: 6 enemies, 4 of them moving, 80 XP for the level, 30 XP per kill
                // and a score of 1000.
                Assert.Equal(6, economy.TotalEnemiesforthisLevel(1));
                Assert.Equal(4, economy.TotalMovingEnemiesforthisLevel(1));
                Assert.Equal(80, economy.TotalXpforLevel(1));
                Assert.Equal(30, economy.KillXP(1));
                Assert.Equal(1000, economy.ScoreforThisLevel(1));

                // The first win pays 200 cash, 1 gold and the level's 80 XP, and the XP bar text
                // shows the same 80.
                game.Run("send EconomyManager GameWon");
                Assert.Equal("1", game.Text("Canvas/WonPopup/Gold"));
                Assert.Equal("200", game.Text("Canvas/WonPopup/Cash"));
                Assert.Equal("80", game.Text("Canvas/WonPopup/XP"));
                Assert.Equal("XP     80", game.Text("Canvas/WonPopup/XPBar"));
                // Once level 1 has been won, replaying it pays a quarter: 200 / 4 = 50.
                Assert.Equal(50, economy.CashforThisLevel(1));
                Assert.Equal(1, economy.GetCurrentXPLevel());

                // 80 + 30 = 110 XP reaches XP level 2, and the stored XP reads 10 after the
                // level-up.
                economy.PostXP(30);
                Assert.Equal(2, economy.GetCurrentXPLevel());
                Assert.Equal(10, PlayerPrefs.GetInt("XP"));
                // The Home button is pressed through its click event, and the popup must be gone
                // afterwards.
                game.Find<Button>("Canvas/WonPopup/Home").onClick.Invoke();
                Assert.Null(GameObject.Find("Canvas/WonPopup"));
            }
        }

        /// <summary>
        /// A coroutine over this iterator lasts count frames, one per yield.
        /// </summary>
        static IEnumerator Frames(int count)
        {
            for (int i = 0; i < count; i++) yield return null;
        }

        [Fact]
        public void SingletonIsMadeOnceOnAKeptObjectAndRunsTheActionAfterTheCoroutine()
        {
            using (var game = new Session())
            {
                game.Run("frames 5");
                GameControllerSingleton single = GameControllerSingleton.Instance;
                Assert.Same(single, GameControllerSingleton.Instance);
                // The instance is expected to live on its own object named -SingletonManager.
                Assert.Equal("-SingletonManager", single.name);
                bool done = false;
                // The action must wait for the 3-frame coroutine: it has not run after 2 frames
                // but has run after 4.
                single.ExecuteAfterCoroutine(Frames(3), () => done = true);
                game.Run("frames 2");
                Assert.False(done);
                game.Run("frames 2");
                Assert.True(done);
                // The leaderboard button action must reuse the same singleton and not make a
                // second one.
                game.Run("send Canvas/ButtonClickActions actionOfButton leaderboard", "frames 1");
                Assert.Same(single, GameControllerSingleton.Instance);
                // Only the component is destroyed. One frame later Instance must hand out a live
                // one, which the bool conversion checks.
                UnityEngine.Object.Destroy(single);
                game.Run("frames 1");
                Assert.True(GameControllerSingleton.Instance);
            }
        }
    }
}
