/*
 * Drives the menu scene end to end through a Session harness. Each test opens a Session in a using
 * block, advances it with Run commands such as "frames N", "wait seconds", "send path method arg",
 * "key", "pause" and "resume", then checks UI text, shown panels, popups, PlayerPrefs values and
 * the log. The assertions rely on first-run values such as 500 cash, 1 gold, level 1 and 10
 * energy, so each new Session must start from that state. Commands run in the order given, and
 * many checks hold only after enough frames or seconds have passed for coroutines and scene loads
 * to finish. Restart keeps PlayerPrefs, which lets tests show that settings survive a relaunch.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        [Fact]
        public void LaunchFillsTheBarAndLoadsMain()
        {
            using (var game = new Session())
            {
                // The bar is fetched before any frame runs, so the same Image can be read as
                // loading progresses.
                var bar = game.Find<Image>("Splash/Bar");
                game.Run("frames 2");
                float first = bar.fillAmount;
                game.Run("frames 1");
                // Fill must be above zero after two frames and grow after a third, so a bar that
                // jumps straight to full or stays empty fails here.
                Assert.True(first > 0f && bar.fillAmount > first);
                game.Run("frames 1");
                // One more frame finishes the splash and loads Main; Application.loadedLevelName
                // is Unity's older scene-name property.
                Assert.Equal("Main", Application.loadedLevelName);
                // 500 is the first-run cash shown in the header.
                Assert.Equal("500", game.Text("Canvas/Header/Cash"));
            }
        }

        [Fact]
        public void HeaderShowsFirstRunValuesAndXpPastItsTargetRaisesTheLevel()
        {
            using (var game = new Session())
            {
                // After five frames the header shows first-run values: level 1, XP 0 of a 100
                // target, 1 gold, score 0, a full energy bar and 10 stored energy.
                game.Run("frames 5");
                Assert.Equal("1", game.Text("Canvas/Header/Level"));
                Assert.Equal("0/100", game.Text("Canvas/Header/XP"));
                Assert.Equal("1", game.Text("Canvas/Header/Gold"));
                Assert.Equal("0", game.Text("Canvas/Header/Score"));
                Assert.Equal(1f, game.Find<Image>("Canvas/Header/Energy").fillAmount);
                Assert.Equal(10, PlayerPrefs.GetInt("curr_energy"));

                // Worked example: 250 XP against the level-1 target of 100 reaches level 2 and
                // carries 150 over, and the next target is 200.
                game.Run("send Canvas UpdateXP 250");
                Assert.Equal("2", game.Text("Canvas/Header/Level"));
                Assert.Equal("150/200", game.Text("Canvas/Header/XP"));
                // Adding 60 makes 210, which is past 200, so level 3 follows with 10 left over
                // against a target of 300.
                game.Run("send Canvas UpdateXP 60");
                Assert.Equal("3", game.Text("Canvas/Header/Level"));
                Assert.Equal("10/300", game.Text("Canvas/Header/XP"));
            }
        }

        [Fact]
        public void MenusOpenByNameAndBackFollowsTheTree()
        {
            using (var game = new Session())
            {
                game.Run("frames 5");
                // Each pair maps a button action name to the panel it should open; names are
                // matched as typed, including the lower-case ones.
                foreach (var pair in new[] { ("Spin", "DailySpin"), ("Moregames", "MoreGames"), ("store", "WeaponStore"), ("GunStore", "GunStore"), ("settings", "Settings"), ("play_to_levels", "SeasonSelection") })
                {
                    game.Run("send Canvas/ButtonClickActions actionOfButton " + pair.Item1);
                    Assert.True(game.Shown(pair.Item2), pair.Item2);
                    // Exactly one of the ten top-level panels may be shown after each click, so
                    // opening a menu must hide the one before it.
                    Assert.Equal(1, Enumerable.Count(new[] { "MainMenu", "SeasonSelection", "LevelSelection", "WeaponStore", "Tasks", "GunStore", "GameStore", "Settings", "DailySpin", "MoreGames" }, game.Shown));
                }
                // Back from the level screen returns to season selection, and back again reaches
                // the main menu, where the back button reads Exit.
                game.Run("send Canvas/LevelSelection SelectSeason Spring", "send Canvas/ButtonClickActions actionOfButton back");
                Assert.True(game.Shown("SeasonSelection"));
                game.Run("send Canvas/ButtonClickActions actionOfButton back");
                Assert.True(game.Shown("MainMenu"));
                Assert.Equal("Exit", game.Text("Canvas/Header/Back/Text"));

                game.Run("send Canvas/ButtonClickActions actionOfButton game_tasks");
                // Opening tasks shows the daily tab and hides achievements; the achievements
                // action swaps the two.
                Assert.True(game.Shown("Tasks") && game.Shown("Tasks/DailyTasks") && !game.Shown("Tasks/GameAch"));
                game.Run("send Canvas/ButtonClickActions actionOfButton achievements");
                Assert.True(game.Shown("Tasks/GameAch") && !game.Shown("Tasks/DailyTasks"));
                // Back from achievements, then Link2, must log an OpenURL for the second stored
                // store link, the same value the MoreGames test reads from PlayerPrefs.
                game.Run("send Canvas/ButtonClickActions actionOfButton back", "send Canvas/ButtonClickActions actionOfButton Link2");
                Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.game3", game.Log);

                // Escape on the main menu raises the exit popup, whose action is quit.
                game.Run("key Escape");
                Assert.Equal("quit", game.Popup("Canvas/Exit").action);
                // A second Escape and a back press must not stack another popup; Single fails if a
                // duplicate PopUp exists.
                game.Run("key Escape", "send Canvas/ButtonClickActions actionOfButton back");
                Assert.Single(UnityEngine.Object.FindObjectsOfType<PopUp>());
                // Confirming the popup quits through the host and leaves seven scheduled
                // notifications and a NowDate key, which the energy and task tests move back to
                // simulate time away.
                game.Run("send Canvas/Exit PopUpAction");
                Assert.True(EngineHost.HasQuit);
                Assert.Equal(7, AndroidNotificationManager.Instance.Scheduled.Count);
                Assert.True(PlayerPrefs.HasKey("NowDate"));
            }
        }

        [Fact]
        public void LeaderboardLoadsItsScene()
        {
            using (var game = new Session())
            {
                // The scene change needs one extra frame after the click.
                game.Run("frames 5", "send Canvas/ButtonClickActions actionOfButton leaderboard", "frames 1");
                Assert.Equal("Leaderboard", Application.loadedLevelName);
            }
        }

        [Fact]
        public void SoundAndMusicChoicesAreKeptAcrossARestart()
        {
            using (var game = new Session())
            {
                game.Run("frames 5");
                // Music plays by default after start-up.
                Assert.True(game.Find<AudioSource>("Music").isPlaying);
                game.Run("send Canvas/ButtonClickActions setSound false", "send Canvas/ButtonClickActions setMusic false");
                Assert.False(game.Find<AudioSource>("Music").isPlaying);
                game.Run("send Canvas/ButtonClickActions actionOfButton store");
                // With sound off, a button press must play no one-shot clip on the button-action
                // source.
                Assert.Empty(game.Find<AudioSource>("Canvas/ButtonClickActions").oneShots);

                // Restart relaunches with the same PlayerPrefs, so both choices must be read back:
                // music stays silent and the settings toggle starts off.
                game.Restart();
                game.Run("frames 5");
                Assert.False(game.Find<AudioSource>("Music").isPlaying);
                Assert.False(game.Find<Toggle>("Canvas/Settings/Sounds").isOn);
                // Turning both back on resumes music, and the next button press plays exactly one
                // click.
                game.Run("send Canvas/ButtonClickActions setMusic true", "send Canvas/ButtonClickActions setSound true", "send Canvas/ButtonClickActions actionOfButton store");
                Assert.True(game.Find<AudioSource>("Music").isPlaying);
                Assert.Single(game.Find<AudioSource>("Canvas/ButtonClickActions").oneShots);
            }
        }

        [Fact]
        public void ShopSellsMedkitsForCashAndMissilesForGoldOrWarns()
        {
            using (var game = new Session())
            {
                // MK_1 fails with the first-run 500 cash and offers the store; confirming and
                // waiting 0.3 s for the popup to close opens GameStore.
                game.Run("frames 5", "send Canvas/ButtonClickActions actionOfButton MK_1");
                Assert.Equal("Close_PopPup_Open_Store", game.Popup("Canvas/Purchased_Failed").action);
                game.Run("send Canvas/Purchased_Failed PopUpAction", "wait 0.3");
                Assert.True(game.Shown("GameStore"));

                PlayerPrefs.SetInt("total_cash", 4000);
                PlayerPrefs.SetInt("total_gold", 10);
                // Worked example: MK_3 takes cash from 4000 to 500 for 5 medkits, and each M_2
                // takes 5 gold for 3 missiles, so two buys go from 10 gold to 0 and from 0 to 6
                // missiles.
                game.Run("send Canvas/ButtonClickActions actionOfButton MK_3", "send Canvas/ButtonClickActions actionOfButton M_2", "send Canvas/ButtonClickActions actionOfButton M_2");
                Assert.Equal(5, PlayerPrefs.GetInt("Medkit"));
                Assert.Equal(500, PlayerPrefs.GetInt("total_cash"));
                Assert.Equal(6, PlayerPrefs.GetInt("Missiles"));
                Assert.Equal(0, PlayerPrefs.GetInt("total_gold"));
                // The header must refresh to the new cash.
                Assert.Equal("500", game.Text("Canvas/Header/Cash"));
                // With no gold left, M_1 shows the failure popup and missiles stay at 6.
                game.Run("send Canvas/ButtonClickActions actionOfButton M_1");
                Assert.NotNull(game.Popup("Canvas/Purchased_Failed"));
                Assert.Equal(6, PlayerPrefs.GetInt("Missiles"));
            }
        }

        [Fact]
        public void PopupActionsDoWhatTheyName()
        {
            using (var game = new Session())
            {
                game.Run("frames 5");
                // Each popup is built with only an action string and run directly, without a
                // button press.
                game.NewPopup("review").PopUpAction();
                game.NewPopup("hint").PopUpAction();
                // The review and hint actions each store Done, and review logs an OpenURL to the
                // developer page.
                Assert.Equal("Done", PlayerPrefs.GetString("Review"));
                Assert.Equal("Done", PlayerPrefs.GetString("Hint"));
                Assert.Contains("OpenURL https://play.google.com/store/apps/dev?id=", game.Log);

                game.NewPopup("addreward").PopUpAction();
                game.NewPopup("addcash1400").PopUpAction();
                // Worked example: the two cash popups together lift cash from 500 to 2000, and
                // gold goes 1 + 3 + 2 = 6; the 200 frames give the header time to show the final
                // cash.
                game.Run("send Canvas UpdateGold 3", "send Canvas UpdateGold 2", "frames 200");
                Assert.Equal(2000, PlayerPrefs.GetInt("total_cash"));
                Assert.Equal(6, PlayerPrefs.GetInt("total_gold"));
                Assert.Equal("2000", game.Text("Canvas/Header/Cash"));
                // Paying these rewards must not mark the login reward Done.
                Assert.Equal("NotDone", PlayerPrefs.GetString("Login"));

                // nocash and nogold both open GameStore but on different pages, cash packs or gold
                // packs, never both at once.
                game.NewPopup("nocash").PopUpAction();
                Assert.True(game.Shown("GameStore"));
                Assert.True(GameObject.Find("Canvas/GameStore/CashPacks") && !GameObject.Find("Canvas/GameStore/GoldPacks"));
                game.NewPopup("nogold").PopUpAction();
                Assert.True(!GameObject.Find("Canvas/GameStore/CashPacks") && GameObject.Find("Canvas/GameStore/GoldPacks"));

                // Drawing the rifle list first gives the gun-name action a gun type; a popup whose
                // action is a gun name opens the gun store on that gun.
                game.Run("send Canvas/LevelSelection Draw Rifle");
                game.NewPopup("M 16").PopUpAction();
                Assert.True(game.Shown("GunStore"));
                Assert.Equal("M 16", game.Text("Canvas/GunStore/Name"));

                // ok closes its popup, while an unknown action leaves its popup in place, so after
                // 0.3 s only that one remains.
                game.NewPopup("ok").PopUpAction();
                game.NewPopup("unknown").PopUpAction();
                game.Run("wait 0.3");
                Assert.Equal(new[] { "unknown" }, UnityEngine.Object.FindObjectsOfType<PopUp>().Select(p => p.action).ToArray());
            }
        }

        [Fact]
        public void PauseSchedulesNotificationsResumeCancelsThemAndTheLaunchOnePaysItsBonus()
        {
            // The session starts as if launched from notification id 3, which the level screen
            // answers with a daily bonus popup worth 600 cash.
            using (var game = new Session("ANDROID_LAUNCH_NOTIFICATION_ID=3"))
            {
                game.Levels();
                Assert.Equal("addcash600", game.Popup("Canvas/DailyBonus").action);
                game.Run("send Canvas/DailyBonus PopUpAction", "frames 80");
                // The first-run 500 cash plus 600 gives 1100 after 80 frames.
                Assert.Equal(1100, PlayerPrefs.GetInt("total_cash"));
                // Pausing from the menu schedules seven notifications, and resuming cancels all of
                // them.
                game.Run("pause");
                Assert.Equal(7, AndroidNotificationManager.Instance.Scheduled.Count);
                game.Run("resume");
                Assert.Empty(AndroidNotificationManager.Instance.Scheduled);

                game.Play();
                // Pausing during gameplay schedules eight, with ids 1 to 8 in order.
                game.Run("pause");
                Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, AndroidNotificationManager.Instance.Scheduled.Select(n => n.Id).ToArray());
                // Returning to the main menu after gameplay must not show the launch bonus again.
                game.Run("resume", "send GamePlayController pauseButtonsAction main", "frames 5");
                Assert.Null(game.Popup("Canvas/DailyBonus"));
            }
        }

        [Fact]
        public void SignInLogsItsResult()
        {
            // Three sessions cover a signed-in account, no account, where the failure code is
            // logged, and no network, where no sign-in is tried and nothing mentioning Play
            // services is logged.
            using (var game = new Session("GOOGLE_PLAY_ACCOUNT=player@example.com"))
            {
                game.Run("frames 5");
                Assert.Contains("Connected!", game.Log);
            }
            using (var game = new Session())
            {
                game.Run("frames 5");
                Assert.Contains("C0nnection failed with code: SIGN_IN_REQUIRED", game.Log);
            }
            using (var game = new Session("UNITY_INTERNET_REACHABILITY=NotReachable"))
            {
                game.Run("frames 5");
                Assert.DoesNotContain("Play services", game.Log);
            }
        }

        [Fact]
        public void MoreGamesKeepsTheListsLinksOrLogsTheError()
        {
            using (var game = new Session())
            {
                // Six frames let the list download finish; the store links and icon names land in
                // PlayerPrefs.
                game.Run("frames 6");
                Assert.DoesNotContain("ERROR", game.Log);
                Assert.Equal("https://play.google.com/store/apps/details?id=com.example.featured", PlayerPrefs.GetString("PlayStoreLink"));
                Assert.Equal("https://play.google.com/store/apps/details?id=com.example.game3", PlayerPrefs.GetString("PlayStoreLink2"));
                Assert.EndsWith("game2.png", PlayerPrefs.GetString("IconLink1"));
            }
            // The URL map points the list address at a missing folder, so the download fails; the
            // error is logged and no link key is stored, which relies on each new Session starting
            // without that key.
            using (var game = new Session("WWW_URL_MAP=https://moregames.example/=file:///no-such-folder/"))
            {
                game.Run("frames 6");
                Assert.Contains("ERROR: ", game.Log);
                Assert.False(PlayerPrefs.HasKey("PlayStoreLink"));
            }
        }

        [Fact]
        public void SeriesScreenShowsBothSeriesAndPlaySpendsEnergy()
        {
            using (var game = new Session())
            {
                game.Run("frames 5");
                // The sniper series panel is drawn first; DrawingUI_shotgun fills the assault
                // panel with its title, objective and required gun.
                Assert.Equal("Hit 3 targets", game.Text("Canvas/MainMenu/Series/SniperPanel/Objective"));
                game.Run("send Canvas/MainMenu/Series DrawingUI_shotgun");
                Assert.Equal("Assault Series", game.Text("Canvas/MainMenu/Series/AssaultPanel/Title"));
                Assert.Equal("Clear 3 targets", game.Text("Canvas/MainMenu/Series/AssaultPanel/Objective"));
                Assert.Equal("Required AK 47", game.Text("Canvas/MainMenu/Series/AssaultPanel/Gun"));

                // With 0 energy, PlayGame opens the low-energy popup instead of starting.
                PlayerPrefs.SetInt("curr_energy", 0);
                game.Run("send Canvas/MainMenu/Series PlayGame");
                Assert.Equal("energyLowForPlay", game.Popup("Canvas/Popup(Clone)").action);
                PlayerPrefs.SetInt("curr_energy", 3);
                // With 3 energy, one play costs one, sets a 150 cash reward and, after a second,
                // loads GamePlay with zero kills and targets remaining.
                game.Run("send Canvas/MainMenu/Series PlayGame", "wait 1");
                Assert.Equal(2, PlayerPrefs.GetInt("curr_energy"));
                Assert.Equal(150, PlayerPrefs.GetInt("CashReward"));
                Assert.Equal("GamePlay", Application.loadedLevelName);
                Assert.Equal("0", game.Text("Canvas/Kills"));
                Assert.True(int.Parse(game.Text("Canvas/Remaining")) > 0);
            }
        }

        [Fact]
        public void DataPathCheckSaysWhereTasksXmlIs()
        {
            // A unique temporary data folder holds StreamingAssets/Tasks.xml, so the path check
            // has a real file to find.
            string data = Path.Combine(Path.GetTempPath(), "game-data-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(data, "StreamingAssets"));
            File.WriteAllText(Path.Combine(data, "StreamingAssets", "Tasks.xml"), "<Tasks/>");
            using (var game = new Session("UNITY_DATA_PATH=" + data))
            {
                // Buttons 3 and 5 find and read the file, 4 reports a missing file, and 1 shows a
                // path built on the data folder; Clear empties the text.
                game.Run("frames 5", "send Canvas/ButtonClickActions actionOfButton settings", "send Canvas/Settings/DataPathTest TestPathButton_3");
                Assert.Equal("Path Existed. / <Tasks/>", game.Text("Canvas/Settings/DataPathTest/CallBack"));
                game.Run("send Canvas/Settings/DataPathTest TestPathButton_5");
                Assert.Equal("Path Existed. / <Tasks/>", game.Text("Canvas/Settings/DataPathTest/CallBack"));
                game.Run("send Canvas/Settings/DataPathTest TestPathButton_4");
                Assert.EndsWith("File Not Existed at : / ", game.Text("Canvas/Settings/DataPathTest/CallBack"));
                game.Run("send Canvas/Settings/DataPathTest TestPathButton_1");
                Assert.StartsWith("jar:file://" + data, game.Text("Canvas/Settings/DataPathTest/CallBack"));
                game.Run("send Canvas/Settings/DataPathTest Clear");
                Assert.Equal("", game.Text("Canvas/Settings/DataPathTest/CallBack"));
            }
            // The folder is removed after the session has closed.
            Directory.Delete(data, true);
        }
    }
}
