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
                string screen = game.Levels("Spring");
                Assert.Contains("Canvas/LevelSelection/Season: Spring", screen);
                Assert.Contains("Canvas/LevelSelection/Level: 1/6", screen);

                game.Run("send Canvas/LevelSelection SelectSeason Snow");
                Assert.Equal("purchaseSeasonSnow", game.Popup("Canvas/Popup(Clone)").action);
                game.Run("send Canvas/Popup(Clone) PopUpAction", "wait 0.3");
                Assert.Equal("nogold", game.Popup("Canvas/Popup(Clone)").action);
                Assert.NotEqual("unlocked", PlayerPrefs.GetString("snow"));

                PlayerPrefs.SetInt("total_gold", 250);
                game.Run("send Canvas/Popup(Clone) PopUpAction", "wait 0.3", "send Canvas/LevelSelection SelectSeason Snow", "send Canvas/Popup(Clone) PopUpAction", "wait 0.3");
                Assert.Equal("unlocked", PlayerPrefs.GetString("snow"));
                Assert.Equal(50, PlayerPrefs.GetInt("total_gold"));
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
                game.Levels();
                game.Play();
                Assert.Equal("6", game.Text("Canvas/Remaining"));
                game.Win();
                Assert.Equal(3, PlayerPrefs.GetInt("SpringSniper_LevelComp"));
                Assert.Equal("2/6", game.Text("Canvas/LevelSelection/Level"));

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
                game.Run("frames 5", "send Canvas/ButtonClickActions actionOfButton GunStore", "send Canvas/GunStore openGunType Rifle");
                Assert.Equal("AK 47", game.Text("Canvas/GunStore/Name"));
                Assert.Equal("800", game.Text("Canvas/GunStore/Price"));
                Assert.Equal(0.5f, game.Find<UnityEngine.UI.Image>("Canvas/GunStore/Range").fillAmount, 3);

                game.Run("send Canvas/GunStore buyGun");
                PopUp shortOfCash = game.Popup("Canvas/NotEnoughCash");
                Assert.Equal("FreeSpinVideo", shortOfCash.action);
                game.Run("send Canvas/NotEnoughCash PopUpAction", "wait 0.3");
                Assert.Null(game.Popup("Canvas/NotEnoughCash"));
                Assert.Contains("rewarded video requested", game.Log);

                PlayerPrefs.SetInt("total_cash", 1000);
                game.Run("send Canvas/GunStore buyGun", "wait 0.3");
                Assert.Equal("purchased", PlayerPrefs.GetString("AK 47_status"));
                Assert.Equal(200, PlayerPrefs.GetInt("total_cash"));
                game.Run("send Canvas/Popup(Clone) PopUpAction", "wait 0.3", "send Canvas/GunStore buyGun");
                Assert.Equal("AK 47", PlayerPrefs.GetString("CurrentGunName"));
                game.Run("send Canvas/GunStore buyGun");
                Assert.Equal("Already Equiped", game.Popup("Canvas/NotEnoughGold").title.text);

                game.Run("send Canvas/NotEnoughGold PopUpAction", "wait 0.3", "send Canvas/GunStore openGunName \"HK MP5\"", "send Canvas/GunStore buyGun");
                Assert.Equal("gold", game.Find<GunStore>("Canvas/GunStore").priceType);
                Assert.Equal("nogold", game.Popup("Canvas/NotEnoughGold").action);
                Assert.Equal(1, PlayerPrefs.GetInt("total_gold"));
            }
        }
    }
}
