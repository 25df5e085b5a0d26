/*
 * Covers player progress: season unlocks, level completion and paging, the gun store, energy, the
 * daily spin wheel, daily tasks, achievements and the result screen. Tests reach the level screen
 * through Levels, start a level with Play and finish it with Win, then check PlayerPrefs and UI
 * text, so these steps must leave the game in the state the next step expects. Some values are
 * written straight into PlayerPrefs before a step to reach a given case. Restart with a setup
 * action moves stored times such as NowDate or LastSpin back through HoursAgo to simulate time
 * away. One test calls ProbabilityController.GetRandom directly, without a session.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ProgressTests
    {
        [Fact]
        public void SeasonsOpenTheirLevelsAndLockedOnesOfferTheirUnlock()
        {
            using (var game = new Session())
            {
                // Levels returns a text dump of the level screen; Spring opens at level 1 of 6.
                string screen = game.Levels("Spring");
                Assert.Contains("Canvas/LevelSelection/Season: Spring", screen);
                Assert.Contains("Canvas/LevelSelection/Level: 1/6", screen);

                // Snow is locked, so selecting it offers a purchase; confirming with the first-run
                // 1 gold turns into a nogold popup, and Snow stays locked.
                game.Run("send Canvas/LevelSelection SelectSeason Snow");
                Assert.Equal("purchaseSeasonSnow", game.Popup("Canvas/Popup(Clone)").action);
                game.Run("send Canvas/Popup(Clone) PopUpAction", "wait 0.3");
                Assert.Equal("nogold", game.Popup("Canvas/Popup(Clone)").action);
                Assert.NotEqual("unlocked", PlayerPrefs.GetString("snow"));

                PlayerPrefs.SetInt("total_gold", 250);
                // With 250 gold the test closes the nogold popup, selects Snow again and confirms:
                // Snow unlocks for 200 gold, leaving 50.
                game.Run("send Canvas/Popup(Clone) PopUpAction", "wait 0.3", "send Canvas/LevelSelection SelectSeason Snow", "send Canvas/Popup(Clone) PopUpAction", "wait 0.3");
                Assert.Equal("unlocked", PlayerPrefs.GetString("snow"));
                Assert.Equal(50, PlayerPrefs.GetInt("total_gold"));
                // Selecting an unlocked season shows it and stores it as GPSeason.
                game.Run("send Canvas/LevelSelection SelectSeason Snow");
                Assert.Equal("Snow", game.Text("Canvas/LevelSelection/Season"));
                Assert.Equal("Snow", PlayerPrefs.GetString("GPSeason"));
            }
        }

        [Fact]
        public void AWonLevelUnlocksTheNextAndPlayStartsTheLevelShown()
        {
            using (var game = new Session())
            {
                // The default level screen starts level 1 with 6 targets remaining.
                game.Levels();
                game.Play();
                Assert.Equal("6", game.Text("Canvas/Remaining"));
                // A win raises SpringSniper_LevelComp to 3 and moves the screen on to level 2.
                game.Win();
                Assert.Equal(3, PlayerPrefs.GetInt("SpringSniper_LevelComp"));
                Assert.Equal("2/6", game.Text("Canvas/LevelSelection/Level"));

                // Collecting the reward returns to the menu; the next Play starts level 2, the
                // level shown, and its win raises the count to 4.
                game.Run("send \"Canvas/GameUp Menu\" collectReward", "wait 0.5");
                game.Play();
                Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
                game.Win();
                Assert.Equal(4, PlayerPrefs.GetInt("SpringSniper_LevelComp"));
            }
        }
    
        [Fact]
        public void GunStoreShowsEachGunAndBuysEquipsOrSaysWhatIsShort()
        {
            using (var game = new Session())
            {
                // Rifle opens on AK 47 at 800 cash with a range bar at half, compared to three
                // decimal places.
                game.Run("frames 5", "send Canvas/ButtonClickActions actionOfButton GunStore", "send Canvas/GunStore openGunType Rifle");
                Assert.Equal("AK 47", game.Text("Canvas/GunStore/Name"));
                Assert.Equal("800", game.Text("Canvas/GunStore/Price"));
                Assert.Equal(0.5f, game.Find<UnityEngine.UI.Image>("Canvas/GunStore/Range").fillAmount, 3);

                // First-run cash is short, so the cash popup offers a free-spin video; confirming
                // closes it and logs a rewarded video request.
                game.Run("send Canvas/GunStore buyGun");
                PopUp shortOfCash = game.Popup("Canvas/NotEnoughCash");
                Assert.Equal("FreeSpinVideo", shortOfCash.action);
                game.Run("send Canvas/NotEnoughCash PopUpAction", "wait 0.3");
                Assert.Null(game.Popup("Canvas/NotEnoughCash"));
                Assert.Contains("rewarded video requested", game.Log);

                PlayerPrefs.SetInt("total_cash", 1000);
                // Worked example: buying at 1000 cash leaves 200 and marks the gun purchased; the
                // next buyGun equips it, and a third reports Already Equiped.
                game.Run("send Canvas/GunStore buyGun", "wait 0.3");
                Assert.Equal("purchased", PlayerPrefs.GetString("AK 47_status"));
                Assert.Equal(200, PlayerPrefs.GetInt("total_cash"));
                game.Run("send Canvas/Popup(Clone) PopUpAction", "wait 0.3", "send Canvas/GunStore buyGun");
                Assert.Equal("AK 47", PlayerPrefs.GetString("CurrentGunName"));
                game.Run("send Canvas/GunStore buyGun");
                Assert.Equal("Already Equiped", game.Popup("Canvas/NotEnoughGold").title.text);

                // HK MP5 is priced in gold; with 1 gold the purchase is refused with nogold, and
                // gold stays at 1.
                game.Run("send Canvas/NotEnoughGold PopUpAction", "wait 0.3", "send Canvas/GunStore openGunName \"HK MP5\"", "send Canvas/GunStore buyGun");
                Assert.Equal("gold", game.Find<GunStore>("Canvas/GunStore").priceType);
                Assert.Equal("nogold", game.Popup("Canvas/NotEnoughGold").action);
                Assert.Equal(1, PlayerPrefs.GetInt("total_gold"));
            }
        }
    
        [Fact]
        public void LevelScreenPagesWithinUnlockedLevelsShowsLockedOnesAndEquipsTheLevelsGun()
        {
            using (var game = new Session())
            {
                // A LevelComp of 4 lets the screen page through levels 1 to 3 only, wrapping at
                // both ends: next from 3 goes to 1, and prev from 1 goes to 3.
                PlayerPrefs.SetInt("SpringRifle_LevelComp", 4);
                game.Levels("Spring", "Rifle");
                Assert.Equal("1/6", game.Text("Canvas/LevelSelection/Level"));
                Assert.Equal("sunny", game.Find<UnityEngine.UI.Image>("Canvas/LevelSelection/Weather").sprite.name);
                game.Run("send Canvas/LevelSelection nextLevel", "send Canvas/LevelSelection nextLevel");
                Assert.Equal("3/6", game.Text("Canvas/LevelSelection/Level"));
                game.Run("send Canvas/LevelSelection nextLevel");
                Assert.Equal("1/6", game.Text("Canvas/LevelSelection/Level"));
                game.Run("send Canvas/LevelSelection prevLevel");
                Assert.Equal("3/6", game.Text("Canvas/LevelSelection/Level"));
                // Level 3 shows its objective and a blank status rather than Locked.
                Assert.Equal("Clear the area of 10 soldiers", game.Text("Canvas/LevelSelection/Objective"));
                Assert.Equal(" ", game.Text("Canvas/LevelSelection/Status"));
                // The sniper list opens at level 1; drawing the rifle list again shows level 2,
                // where prevLevel left it, with M 16 as that level's gun.
                game.Run("send Canvas/LevelSelection prevLevel", "send Canvas/LevelSelection Draw Sniper");
                Assert.Equal("1/6", game.Text("Canvas/LevelSelection/Level"));
                game.Run("send Canvas/LevelSelection Draw Rifle");
                Assert.Equal("2/6", game.Text("Canvas/LevelSelection/Level"));
                Assert.Equal("M 16", game.Text("Canvas/LevelSelection/Gun"));

                // EquipAction opens the gun store on the level's gun.
                game.Run("send Canvas/LevelSelection EquipAction");
                Assert.True(game.Shown("GunStore"));
                Assert.Equal("M 16", game.Text("Canvas/GunStore/Name"));

                game.Run("send Canvas/ButtonClickActions actionOfButton back");
                // Drawing level 5, past the unlocked range, shows Locked, and PlayGame then stays
                // on Main without spending energy.
                game.Find<UIManager>("Canvas/LevelSelection").DrawUI("Spring", "Rifle", 5);
                Assert.Equal("Locked", game.Text("Canvas/LevelSelection/Status"));
                game.Run("send Canvas/LevelSelection PlayGame", "frames 5");
                Assert.Equal("Main", Application.loadedLevelName);
                Assert.Equal(10, PlayerPrefs.GetInt("curr_energy"));
            }
        }

        [Fact]
        public void PlaySpendsEnergyOrOffersToBuySome()
        {
            using (var game = new Session())
            {
                // Zero energy makes Play offer energy; accepting that and then the purchase popup
                // gives 1 energy, which the next Play spends.
                PlayerPrefs.SetInt("curr_energy", 0);
                game.Levels();
                game.Run("send Canvas/LevelSelection PlayGame");
                Assert.Equal("energyLowForPlay", game.Popup("Canvas/Popup(Clone)").action);
                game.Run("send Canvas/Popup(Clone) PopUpAction", "wait 0.3", "send Canvas/EnergyPurchase PopUpAction", "wait 0.3");
                Assert.Equal(1, PlayerPrefs.GetInt("curr_energy"));
                game.Play();
                Assert.Equal(0, PlayerPrefs.GetInt("curr_energy"));
                Assert.Equal(1, PlayerPrefs.GetInt("CurrentLevel"));
                // Level 1 spawns three enemies.
                Assert.Equal(3, GameObject.FindGameObjectsWithTag("Enemy").Length);
            }
        }

        [Fact]
        public void EnergyIsBoughtForCashAndRefillsAfterFifteenMinutesAway()
        {
            using (var game = new Session())
            {
                // At full energy the purchase popup only reports Energy FULL.
                game.Run("frames 5", "send Canvas PurchaseEnergy");
                Assert.Equal("Energy FULL", game.Popup("Canvas/EnergyPurchase").title.text);
                game.Run("send Canvas/EnergyPurchase PopUpAction", "wait 0.3");

                // At 7 energy and 50 cash the purchase fails for lack of cash, and the popup leads
                // to the cash packs.
                PlayerPrefs.SetInt("curr_energy", 7);
                PlayerPrefs.SetInt("total_cash", 50);
                game.Run("send Canvas PurchaseEnergy", "send Canvas/NotEnoughCash PopUpAction");
                Assert.True(game.Shown("GameStore") && GameObject.Find("Canvas/GameStore/CashPacks"));

                // Worked example: 0.2 hours away is 12 minutes, short of the 15-minute refill, so
                // energy stays at 3; 0.26 hours is about 15.6 minutes, so energy refills to 10 and
                // a full-energy popup appears.
                game.Restart(() =>
                {
                    PlayerPrefs.SetString("NowDate", Session.HoursAgo(0.2));
                    PlayerPrefs.SetInt("curr_energy", 3);
                });
                game.Run("frames 5");
                Assert.Equal(3, PlayerPrefs.GetInt("curr_energy"));
                game.Restart(() => PlayerPrefs.SetString("NowDate", Session.HoursAgo(0.26)));
                game.Run("frames 5");
                Assert.Equal(10, PlayerPrefs.GetInt("curr_energy"));
                Assert.Equal("Energy FULL", game.Popup("Canvas/Popup(Clone)").title.text);
            }
        }

        [Fact]
        public void DailySpinPaysItsPrizeThenCountsDownAndPaidSpinsTakeGold()
        {
            using (var game = new Session())
            {
                // A fresh day gives one spin and no countdown text; a spin needs 3.5 s to finish.
                game.Run("frames 5", "send Canvas/ButtonClickActions actionOfButton Spin");
                Assert.Equal("Remaining Spins  1", game.Text("Canvas/DailySpin/Spins"));
                Assert.Null(game.Text("Canvas/DailySpin/BuyPanel/Timer/Hours"));
                game.Run("send Canvas/DailySpin ButtonPressed Play", "wait 3.5");
                Assert.Equal("Remaining Spins  0", game.Text("Canvas/DailySpin/Spins"));
                // Accepting the reward starts a 24-hour countdown and stores LastSpin.
                game.Run("send Canvas/DailySpin rewardOK", "frames 2");
                Assert.Equal("24", game.Text("Canvas/DailySpin/BuyPanel/Timer/Hours"));
                Assert.Equal(":0", game.Text("Canvas/DailySpin/BuyPanel/Timer/Minutes"));
                Assert.True(PlayerPrefs.HasKey("LastSpin"));

                // A paid spin with 1 gold offers a video instead; with 12 gold it costs 3, leaving
                // 9, and the button stays disabled until the spin ends.
                game.Run("send Canvas/DailySpin ButtonPressed buySpin");
                Assert.Equal("FreeSpinVideo", game.Popup("Canvas/Popup(Clone)").action);
                PlayerPrefs.SetInt("total_gold", 12);
                game.Run("send Canvas/DailySpin ButtonPressed buySpin");
                Assert.Equal(9, PlayerPrefs.GetInt("total_gold"));
                Assert.False(game.Find<UnityEngine.UI.Button>("Canvas/DailySpin/BuySpin").interactable);
                game.Run("wait 3.5");
                Assert.True(game.Find<UnityEngine.UI.Button>("Canvas/DailySpin/BuySpin").interactable);

                // Setting LastSpin 25 hours back restores the free spin after the restart.
                game.Restart(() => PlayerPrefs.SetString("LastSpin", Session.HoursAgo(25)));
                game.Run("frames 5", "send Canvas/ButtonClickActions actionOfButton Spin");
                Assert.Equal("Remaining Spins  1", game.Text("Canvas/DailySpin/Spins"));
                Assert.True(game.Find<UnityEngine.UI.Button>("Canvas/DailySpin/Play").interactable);
            }
        }

        [Fact]
        public void EveryWheelPrizeIsPaid()
        {
            using (var game = new Session())
            {
                game.Run("frames 5");
                var panel = game.Find<DailySpinUIController>("Canvas/DailySpin");
                int cash = 500, gold = 1;
                // Each tuple is wheel slot, then the cash, gold, missiles and medkits it pays;
                // slots 6 and 7 pay nothing, and totals start at 500 cash and 1 gold.
                var expected = new[] { (1, 500, 0, 0, 0), (2, 200, 0, 0, 0), (3, 0, 0, 2, 0), (4, 0, 2, 0, 0), (5, 0, 0, 0, 1), (6, 0, 0, 0, 0), (7, 0, 0, 0, 0), (8, 0, 5, 0, 0) };
                int missiles = 0, medkits = 0;
                foreach (var (id, c, g, m, k) in expected)
                {
                    panel.spinComplete(id, false);
                    // The reward text contains got exactly when the slot paid something.
                    Assert.Equal(c + g + m + k > 0, panel.rewardText2.text.Contains("got"));
                    cash += c; gold += g; missiles += m; medkits += k;
                    Assert.Equal(cash, PlayerPrefs.GetInt("total_cash"));
                    Assert.Equal(gold, PlayerPrefs.GetInt("total_gold"));
                    Assert.Equal(missiles, PlayerPrefs.GetInt("Missiles"));
                    Assert.Equal(medkits, PlayerPrefs.GetInt("Medkit"));
                }
            }
        }

        [Fact]
        public void WeightedPickFollowsTheWeightsAndRefusesMoreThanOne()
        {
            // GetRandom returns the index of the only nonzero weight; weights summing past 1, as
            // 0.75 + 0.5 = 1.25, throw, and an empty array gives -1.
            Assert.Equal(1, ProbabilityController.GetRandom(new[] { 0f, 0.5f, 0f }));
            Assert.Equal(2, ProbabilityController.GetRandom(new[] { 0f, 0f, 0.25f, 0f }));
            Assert.Throws<System.Exception>(() => ProbabilityController.GetRandom(new[] { 0.75f, 0.5f }));
            Assert.Equal(-1, ProbabilityController.GetRandom(new float[0]));
        }

        [Fact]
        public void DailyTasksCountDownCountKillsPayOnceAndTheNextDayBringsTheNextList()
        {
            using (var game = new Session())
            {
                // A Timer of 118 s puts the two-minute task 2 s short of done, so 2.5 s of waiting
                // completes it.
                PlayerPrefs.SetFloat("Timer", 118);
                game.Run("frames 5", "send Canvas/ButtonClickActions actionOfButton game_tasks");
                Assert.Equal("Day 1", game.Text("Canvas/Tasks/DailyTasks/Day"));
                Assert.Equal("Play for 2 minutes", game.Text("Canvas/Tasks/DailyTasks/timer_Taskday_1/Title"));
                Assert.Equal("0/5", game.Text("Canvas/Tasks/DailyTasks/kill_target_Taskday_1/Status"));
                // Pressing before completion gives a not-done popup.
                game.Run("send Canvas/Tasks/DailyTasks/timer_Taskday_1 ActionBtn");
                Assert.Equal("ok", game.Popup("Canvas/TaskNotDone").action);
                game.Run("wait 2.5");
                Assert.Equal("Claim", game.Text("Canvas/Tasks/DailyTasks/timer_Taskday_1/Button/Text"));
                // The first press after completion pays 100 cash, 500 to 600, and the second only
                // reports Already Claimed.
                game.Run("send Canvas/Tasks/DailyTasks/timer_Taskday_1 ActionBtn", "frames 20", "send Canvas/Tasks/DailyTasks/timer_Taskday_1 ActionBtn", "frames 20");
                Assert.Equal(600, PlayerPrefs.GetInt("total_cash"));
                Assert.Equal("Already Claimed", game.Popup("Canvas/TaskClaimedDone").title.text);

                game.Run("send Canvas/ButtonClickActions actionOfButton back", "send Canvas/ButtonClickActions actionOfButton play_to_levels", "send Canvas/LevelSelection SelectSeason Spring");
                // Winning a spring level counts five kills toward the kill task; claiming pays 2
                // gold, 1 to 3, and with every day-1 task done DailyTaskAll becomes Done.
                game.Play();
                game.Win();
                game.Run("send Canvas/ButtonClickActions actionOfButton game_tasks");
                Assert.Equal("5/5", game.Text("Canvas/Tasks/DailyTasks/kill_target_Taskday_1/Status"));
                game.Run("send Canvas/Tasks/DailyTasks/kill_target_Taskday_1 ActionBtn", "frames 30");
                Assert.Equal(3, PlayerPrefs.GetInt("total_gold"));
                Assert.Equal("Done", PlayerPrefs.GetString("DailyTaskAll"));

                // Moving NowDate back 25 hours advances to day 2, resets the daily kill counter
                // and the timer, and day 2's kill task asks for 10.
                game.Restart(() => PlayerPrefs.SetString("NowDate", Session.HoursAgo(25)));
                game.Run("frames 5");
                Assert.Equal("day_2", PlayerPrefs.GetString("Day"));
                Assert.Equal(0, GameConstants.getDailyDeer());
                Assert.Equal(0f, PlayerPrefs.GetFloat("Timer"));
                Assert.Equal("Kill 10 enemies", GameObject.Find("Canvas/Tasks/DailyTasks/kill_target_Taskday_2/Title").GetComponent<UnityEngine.UI.Text>().text);
            }
        }

        [Fact]
        public void AchievementsShowProgressOfTheirKindAndPayOnce()
        {
            using (var game = new Session())
            {
                // Each achievement shows its own measure: level 1 of 5, deer kills, 500 of 5000
                // cash and 1 of 50 gold.
                game.Run("frames 5", "send Canvas/ButtonClickActions actionOfButton game_tasks", "send Canvas/ButtonClickActions actionOfButton achievements");
                Assert.Equal("1/5", game.Text("Canvas/Tasks/GameAch/ach_level_Achi/Status"));
                Assert.Equal("0/50", game.Text("Canvas/Tasks/GameAch/kill_deer_Achi/Status"));
                Assert.Equal("500/5000", game.Text("Canvas/Tasks/GameAch/ach_cash_Achi/Status"));
                Assert.Equal("1/50", game.Text("Canvas/Tasks/GameAch/ach_gold_Achi/Status"));
                // Claiming before the target only shows an in-progress popup.
                game.Run("send Canvas/Tasks/GameAch/ach_gold_Achi ActionBtn");
                Assert.Equal("Achievement in progress!", game.Popup("Canvas/Popup(Clone)").title.text);

                // With 60 gold, past 50, the claim pays 2000 cash, 500 to 2500, and the button
                // reads Claimed; a second claim pays nothing.
                PlayerPrefs.SetInt("total_gold", 60);
                game.Run("send Canvas/Popup(Clone) PopUpAction", "wait 0.3", "send Canvas/Tasks/GameAch/ach_gold_Achi ActionBtn", "frames 250");
                Assert.Equal(2500, PlayerPrefs.GetInt("total_cash"));
                Assert.Equal("Claimed", game.Text("Canvas/Tasks/GameAch/ach_gold_Achi/Button/Text"));
                game.Run("send Canvas/Popup(Clone) PopUpAction", "wait 0.3", "send Canvas/Tasks/GameAch/ach_gold_Achi ActionBtn", "frames 250");
                Assert.Equal("Already Claimed", game.Popup("Canvas/Popup(Clone)").title.text);
                Assert.Equal(2500, PlayerPrefs.GetInt("total_cash"));
            }
        }

        [Fact]
        public void ResultScreenPaysOnCollectOrContinueAndAsksForAReviewAfterThreeResults()
        {
            using (var game = new Session())
            {
                game.Levels();
                game.Play();
                // The bonus and score added during play show on the result screen after two
                // seconds, with XP at 100 of 200.
                game.Run("send GamePlayController addBonus 40", "send GamePlayController getScore 300");
                game.Win();
                game.Run("wait 2");
                Assert.Equal("40", game.Text("Canvas/GameUp Menu/Bonus"));
                Assert.Equal("300", game.Text("Canvas/GameUp Menu/Score"));
                Assert.Equal("100/200", game.Text("Canvas/GameUp Menu/XP"));
                int cash = PlayerPrefs.GetInt("total_cash"), reward = PlayerPrefs.GetInt("CashReward");
                // Collect pays the level's CashReward plus the 40 bonus, closes the result screen
                // and clears GameStatus.
                game.Run("send \"Canvas/GameUp Menu\" collectReward", "frames 100");
                Assert.Equal(cash + reward + 40, PlayerPrefs.GetInt("total_cash"));
                Assert.Null(GameObject.Find("Canvas/GameUp Menu"));
                Assert.False(PlayerPrefs.HasKey("GameStatus"));

                for (int round = 0; round < 2; round++)
                {
                    game.Play();
                    // A game over returns to Main after six seconds, and Continue pays only the 25
                    // bonus.
                    game.Run("send GamePlayController addBonus 25", "send GamePlayController GameOver", "wait 6");
                    Assert.Equal("Main", Application.loadedLevelName);
                    Assert.Equal("25", game.Text("Canvas/GameUp Menu/Bonus"));
                    cash = PlayerPrefs.GetInt("total_cash");
                    game.Run("send \"Canvas/GameUp Menu\" Continue", "frames 10");
                    Assert.Equal(cash + 25, PlayerPrefs.GetInt("total_cash"));
                }
                // After the third result, a review popup appears.
                Assert.Equal("review", game.Popup("Canvas/Popup(Clone)").action);
            }
        }
    }
}
