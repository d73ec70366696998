using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LoginTests : GameTest
    {
        [Fact]
        public void Login_waits_shows_an_ad_then_Start_loads_the_lobby()
        {
            Start();
            Run("wait 1.5");
            Assert.NotNull(PlayerData.inst());
            Assert.False(Shown("m_btnStartGame"));
            Assert.DoesNotContain(Log, l => l.StartsWith("ad: "));

            Run("wait 1");
            Assert.Contains(Log, l => l.StartsWith("ad: "));
            Assert.True(Shown("m_btnStartGame"));

            Click("m_btnStartGame");
            Assert.Equal("SceneLobby", Scene);
        }
    }
}
