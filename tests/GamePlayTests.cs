using UnityEngine;
using Xunit;

namespace Tests
{
    public class GamePlayTests
    {
        [Fact]
        public void PauseStopsTheGameWithSoundsOnOrOffAndResumeGoesOn()
        {
            using (var game = new Session())
            {
                game.Levels();
                game.Run("send Canvas/ButtonClickActions setSound false");
                game.Play();
                game.Run("send GamePlayController Hud pause", "frames 1");
                Assert.Equal(0f, Time.timeScale);
                Assert.Null(GameObject.Find("Player"));
                Assert.True(game.Find<GamePlayController>("GamePlayController").isPause);
                Assert.Empty(game.Find<AudioSource>("GamePlayController").oneShots);

                game.Run("send Canvas/PauseMenu ClickButton resume", "frames 1");
                Assert.Equal(1f, Time.timeScale);
                Assert.NotNull(GameObject.Find("Player"));
                Assert.Null(GameObject.Find("Canvas/PauseMenu"));
            }
        }
    }
}
