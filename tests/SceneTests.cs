/*
 * Drives the scenes with GameTest's scripted commands (wait, gaze, back) and clicks. It checks
 * login timing and the ad, clicks made by resting the gaze, back-key handling from the run through
 * to the lobby and its popups, and that no music or sound effects play when their options are 0.
 */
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
            // At 1.5 s the start button and the ad are still absent; one more second, 2.5 s in
            // total, brings both.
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

namespace Tests
{
    public class GazeTests : GameTest
    {
        [Fact]
        public void Resting_the_gaze_one_second_clicks_a_button_and_flips_a_toggle_shorter_does_not()
        {
            Start();
            // A bare gaze clears the first half-second on the button, so only the second rest
            // counts. At 0.5 s the scene is still the login, and 0.5 s more completes the
            // one-second rest that loads the lobby.
            Run("wait 4", "gaze m_btnStartGame", "wait 0.5", "gaze", "gaze m_btnStartGame", "wait 0.5");
            Assert.Equal("SceneLogin", Scene);
            Run("wait 0.5");
            Assert.Equal("SceneLobby", Scene);

            Run("gaze ShowPage", "wait 1", "gaze m_tglFps", "wait 0.9");
            // 0.9 s on the toggle is not enough; the next 0.1 s reaches one second, flips it and
            // sets the fps option to 1.
            Assert.False(PopupOptions.inst().m_tglFps.isOn);
            Run("wait 0.1", "gaze");
            Assert.True(PopupOptions.inst().m_tglFps.isOn);
            Assert.Equal(1, GlobalData.inst().m_options.fps);
        }
    }

    public class BackKeyTests : GameTest
    {
        [Fact]
        public void Back_ends_a_run_leaves_the_result_closes_the_top_popup_and_quits_the_lobby()
        {
            ToRun();
            Run("back");
            Assert.Equal(Player.eState.Dying, Player.inst().GetState());
            // The first back puts the player into Dying; after 3 s the next back leads to the
            // lobby.
            Run("wait 3", "back", "wait 0.1");
            Assert.Equal("SceneLobby", Scene);

            // The verify popup over the options popup: each back closes the one on top.
            Click("ShowPage");
            PopupCommon.inst().ShowPageVerify("message");
            Run("back");
            Assert.False(Shown("PopupCommon"));
            Assert.True(Shown("PopupOptions"));
            Run("back");
            Assert.False(Shown("PopupOptions"));
            Assert.DoesNotContain("quit", Log);
            Run("back");
            Assert.Contains("quit", Log);

            // A verify popup shown to quit the application quits on Yes.
            Log.Clear();
            // With true as the second argument, back on the verify popup quits rather than only
            // closing it.
            PopupCommon.inst().ShowPageVerify("message", true);
            Run("back");
            Assert.Contains("quit", Log);
        }

        [Fact]
        public void Back_quits_at_the_login()
        {
            Start();
            Run("wait 0.1", "back");
            Assert.Contains("quit", Log);
        }
    }

    public class SoundTests : GameTest
    {
        [Fact]
        public void Each_scene_plays_its_music_and_sounds_and_none_when_their_options_are_off()
        {
            ToRun();
            Assert.Contains("sound: Lobby_Bgm", Log);
            Assert.Contains("sound: Lobby_Button", Log);
            Assert.Contains("sound: Game_Bgm", Log);

            GlobalData.inst().m_options.bgm = 0;
            GlobalData.inst().m_options.soundFx = 0;
            GlobalData.inst().SaveOptions();
            // The log is cleared after saving the muted options, so the check covers only the
            // second run, from its start to the result scene.
            Log.Clear();
            ToRun();
            Run("back", "wait 3");
            Assert.Equal("SceneResult", Scene);
            Assert.DoesNotContain(Log, l => l.StartsWith("sound: "));
        }
    }
}
