using System.IO;
using UnityEngine;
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
                var bar = game.Find<UnityEngine.UI.Image>("Splash/Bar");
                game.Run("frames 2");
                Assert.Equal(0.3f, bar.fillAmount, 3);
                game.Run("frames 2");
                Assert.Equal("Main", Application.loadedLevelName);
                Assert.Equal("500", game.Text("Canvas/Header/Cash"));
            }
        }
    }
}
