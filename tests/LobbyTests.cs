/*
 * Lobby tests: each one reaches the lobby through GameTest's ToLobby, clicks controls by gazing at
 * them, lets time pass with wait commands, and then checks PlayerData, GlobalData, what is shown
 * and the log. Where a test writes a field such as m_upgradePoint or m_bestScore directly, it
 * calls UpdateData or CheckChallenge, or clicks something, before reading the UI, so the screen
 * reflects the new value. A second Start or ToLobby restarts on the same prefs file, which is how
 * the saving of purchases, upgrades, options, language and double points is checked. A 0.5 s wait
 * after a carousel click lets the slide finish before positions and selection are read.
 */
using System.IO;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LobbyTests : GameTest
    {
        static csLobbyShip LobbyShip(int index)
        {
            // Carousel ships are named by index, with ship_0 the first; the tests use indices 0 to
            // 2.
            return Host.Find("ship_" + index).GetComponent<csLobbyShip>();
        }

        [Fact]
        public void Carousel_slides_to_the_next_ship_and_shows_its_name_lock_and_gauges()
        {
            ToLobby();
            // A fresh prefs file owns ship 0, so its lock image is hidden.
            Assert.False(LobbyShip(0).m_imgLock.gameObject.activeSelf);

            Click("m_btnNextShip");
            Run("wait 0.5");
            // One Next click from ship 0 selects index 1.
            Assert.Equal(1, PlayerData.inst().m_selectedShip);
            Assert.False(Shown("ship_0"));
            Assert.True(Shown("ship_1"));
            // After the slide the selected ship rests at x 0, compared to 3 decimals.
            Assert.Equal(0f, LobbyShip(1).m_tr.localPosition.x, 3);
            Assert.Equal("Sharpy", LobbyShip(1).m_txtShipName.text);
            // Sharpy is not owned, so its lock and the Buy button are shown.
            Assert.True(LobbyShip(1).m_imgLock.gameObject.activeSelf);
            Assert.True(Shown("m_btnBuy"));
            // Sharpy's acceleration runs 5..10 against the widest ship's 15, on a 248 px gauge.
            Assert.Equal(248f * 10f / 15f, ShipSelect.inst().m_imgHorzAccelMax.rectTransform.sizeDelta.x, 2);
            // Worked: the minimum bar is 248 × 5 / 15 ≈ 82.67 px and the maximum bar above it is
            // 248 × 10 / 15 ≈ 165.33 px, both compared to 2 decimals.
            Assert.Equal(248f * 5f / 15f, ShipSelect.inst().m_imgHorzAccelMin.rectTransform.sizeDelta.x, 2);

            // Previous from the first ship wraps to the last.
            Click("m_btnPrevShip");
            // From ship 1 the first Prev click returns to 0, so only this second click wraps,
            // landing on index 2.
            Click("m_btnPrevShip");
            Run("wait 0.5");
            Assert.Equal(2, PlayerData.inst().m_selectedShip);
            Assert.Equal("Terra", LobbyShip(2).m_txtShipName.text);
        }

        [Fact]
        public void Ships_are_bought_in_order_with_points_and_the_purchase_is_saved()
        {
            ToLobby();
            // 2000 points, set directly on the loaded data, is enough for Sharpy.
            PlayerData.inst().m_upgradePoint = 2000;
            // From ship 0, Prev wraps to ship 2, Terra, passing the unbought Sharpy.
            Click("m_btnPrevShip");
            Run("wait 0.5");
            // Buying out of order is refused with a popup that names the ship to buy first, and
            // Terra stays unusable.
            Click("m_btnBuy");
            Assert.True(Shown("PopupCommon"));
            Assert.Equal("First you have to purchase the 'Sharpy'", PopupCommon.inst().m_txtMsg.text);
            Assert.False(PlayerData.inst().GetShipData(2).m_isUsable);
            Click("m_btnVerify");
            Assert.False(Shown("PopupCommon"));

            Click("m_btnPrevShip");
            Run("wait 0.5");
            Click("m_btnBuy");
            // Worked: 2000 − 1200 = 800 points went on Sharpy.
            Assert.Equal(1200, PlayerData.inst().m_upgradePoint);
            Assert.False(Shown("m_btnBuy"));
            Assert.False(LobbyShip(1).m_imgLock.gameObject.activeSelf);

            // Restarting on the same prefs file reloads the points and which ships are usable.
            Start();
            Assert.Equal(1200, PlayerData.inst().m_upgradePoint);
            Assert.False(PlayerData.inst().GetShipData(0) == null);
            Assert.True(PlayerData.inst().GetShipData(1).m_isUsable);
            Assert.False(PlayerData.inst().GetShipData(2).m_isUsable);
        }

        [Fact]
        public void A_new_player_owns_the_first_ship_only()
        {
            ToLobby();
            Assert.True(PlayerData.inst().GetShipData(0).m_isUsable);
            Assert.False(PlayerData.inst().GetShipData(1).m_isUsable);
            Assert.False(PlayerData.inst().GetShipData(2).m_isUsable);
        }

        [Fact]
        public void Upgrades_cost_10_40_and_150_points_and_stop_at_the_maximum()
        {
            ToLobby();
            PlayerData.inst().m_upgradePoint = 60;
            // The points were set directly, so the lobby is refreshed before its labels are read.
            ShipSelect.inst().UpdateData();
            // Pigra's HP minimum is its maximum already.
            Assert.Equal("MAX", TextOf("m_txtUpgradeHpBtn"));
            // A maxed stat's button reads MAX and cannot be pressed.
            Assert.False(ShipSelect.inst().m_btnUpgradeHp.interactable);

            Click("m_btnUpgradeAccel");
            Click("m_btnUpgradeSpeed");
            // Worked: 60 − 10 = 50 points went on the two upgrades.
            Assert.Equal(10, PlayerData.inst().m_upgradePoint);
            Assert.Equal("+1", TextOf("m_txtHorzAccelValue"));
            Assert.Equal("+1", TextOf("m_txtHorzSpeedValue"));
            // With 10 points left the next speed upgrade is out of reach, so its button is
            // disabled.
            Assert.False(ShipSelect.inst().m_btnUpgradeSpeed.interactable);

            // 35 accel points is at or past the cap, which turns that button's label to MAX after
            // the refresh.
            PlayerData.inst().GetSelectedShipData().m_horzAccelPoint = 35;
            ShipSelect.inst().UpdateData();
            Assert.Equal("MAX", TextOf("m_txtUpgradeAccelBtn"));

            // After a restart the spent points and the speed level are still there, stored on ship
            // 0.
            Start();
            Assert.Equal(10, PlayerData.inst().m_upgradePoint);
            Assert.Equal(1, PlayerData.inst().GetShipData(0).m_horzSpeedPoint);
        }

        [Fact]
        public void Hard_mode_toggle_shows_when_signed_in_with_3000_and_an_owned_ship()
        {
            ToLobby();
            // 3000 alone is not enough: before signing in, the toggle stays hidden.
            PlayerData.inst().m_bestScore = 3000;
            SceneLobby.inst().CheckChallenge();
            Assert.False(Shown("m_tglChallenge"));

            Click("OnBtnRanking");
            // The Ranking button signs in, and with the score and an owned ship the toggle
            // appears.
            Assert.True(Shown("m_tglChallenge"));
            Click("m_tglChallenge");
            Assert.Equal(eGameMode.Hard, GlobalData.inst().GameMode);
            // In Hard mode the double-points label reads Firing Speed Up instead.
            Assert.Equal("Firing Speed Up", TextOf("m_txtDoublePointsTime"));

            // After a Hard run the lobby's toggle shows the mode that the next run plays.
            Click("m_btnStart");
            // Worked: 5.7 s = 1.2 s to load the game scene + 4.5 s of countdown; back ends the
            // run, and 4.5 s = 3 s to the result + 1.5 s until its buttons show.
            Run("wait 5.7", "back", "wait 4.5");
            Click("OnBtnCloseScene");
            // In the lobby loaded after the result, the toggle is on again and the label still
            // reads Firing Speed Up.
            Assert.True(SceneLobby.inst().m_tglChallenge.isOn);
            Assert.Equal("Firing Speed Up", TextOf("m_txtDoublePointsTime"));

            // A ship not owned hides it again.
            Click("m_btnNextShip");
            Assert.False(Shown("m_tglChallenge"));
        }

        [Fact]
        public void Double_points_follow_a_rewarded_ad_survive_a_restart_and_expire()
        {
            ToLobby();
            Run("wait 0.6");
            // The label reads Double Points once 0.6 s have passed in the lobby.
            Assert.Equal("Double Points", TextOf("m_txtDoublePointsTime"));
            Click("m_btnDoublePoints");
            // The click shows a rewarded video, seen in the log, and the reward sets the flag.
            Assert.Contains(Log, l => l.StartsWith("ad: video"));
            Assert.True(GlobalData.inst().m_isDoublePoint);
            // The label turns into a countdown from 10:00; the pattern allows up to ten seconds to
            // have passed, from 09:50 to 10:00.
            Assert.Matches("^(09:5[0-9]|10:00)$", TextOf("m_txtDoublePointsTime"));
            // This passes only when ShipSelect exists and the double-points button is disabled
            // while the bonus runs.
            Assert.False(ShipSelect.inst() == null || SceneLobby.inst().m_btnDoublePoints.interactable);

            ToLobby();
            // ToLobby restarts on the same prefs, and the bonus is still active.
            Assert.True(GlobalData.inst().m_isDoublePoint);
            typeof(GlobalData).GetField("m_doublePointDateTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(GlobalData.inst(), System.DateTime.Now.AddSeconds(-1));
            // The wait lets the lobby's update see the past expiry, clear the flag and restore the
            // label and the button.
            Run("wait 1.1");
            Assert.False(GlobalData.inst().m_isDoublePoint);
            Assert.Equal("Double Points", TextOf("m_txtDoublePointsTime"));
            Assert.True(SceneLobby.inst().m_btnDoublePoints.interactable);
        }

        [Fact]
        public void Ranking_signs_in_first_and_sign_in_posts_the_best_score()
        {
            ToLobby();
            PlayerData.inst().m_bestScore = 1234;
            Click("OnBtnRanking");
            // Ranking signs in and then opens the leaderboard UI, seen in the log.
            Assert.Contains("leaderboard ui", Log);
            Assert.True(GooglePlayConnection.CheckState());

            // After sign-in, loading the boards shows that the best score of 1234, set before the
            // click, was posted to the high-score board.
            GooglePlaySystem.inst().LoadLeaderBoards();
            GPLeaderBoard board = SA_Singleton<GooglePlayManager>.Instance.LeaderBoards.Find(b => b.Id == GameDefine.LeaderBoard_HighScore);
            Assert.Equal(1234, board.GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL).LongScore);
        }

        [Fact]
        public void Start_slides_the_UI_out_rolls_the_ship_out_and_loads_the_game()
        {
            ToLobby();
            // Right after the lobby loads, Start is hidden; it shows within the 2 s wait.
            Assert.False(Shown("m_btnStart"));
            Run("wait 2");
            Click("m_btnStart");
            Assert.Contains("sound: Lobby_Launch", Log);
            // Once Start is pressed, the ship carousel stops taking input.
            Assert.False(ShipSelect.inst().m_btnPrevShip.interactable);
            Run("wait 0.5");
            // After 0.5 s every sliding UI element has been deactivated, but the scene has not
            // changed yet.
            Assert.DoesNotContain(ShipSelect.inst().m_lstMoveUI, ui => ui.gameObject.activeSelf);
            Assert.Equal("SceneLobby", Scene);
            Run("wait 0.6");
            // Worked: 0.5 + 0.6 = 1.1 s after the click the game scene has loaded; the other tests
            // wait 1.2 s.
            Assert.Equal("SceneGame", Scene);
        }

        [Fact]
        public void Options_are_saved_applied_and_the_language_relabels_and_is_remembered()
        {
            ToLobby();
            Click("ShowPage");
            Assert.True(Shown("PopupOptions"));
            // The options show the app and data versions separately.
            Assert.Equal("1.0.1", PopupOptions.inst().m_txtAppVersion.text);
            Assert.Equal("1.0.0", PopupOptions.inst().m_txtDataVersion.text);

            Click("m_tglBgm");
            Click("m_tglVibration");
            Click("m_tglFps");
            // Worked: the BGM toggle turned off gives 0 and the FPS toggle turned on gives 1;
            // vibration, clicked too, is checked after the restart.
            Assert.Equal(0, GlobalData.inst().m_options.bgm);
            Assert.Equal(1, GlobalData.inst().m_options.fps);

            // The Korean strings are read from the copy beside the test binaries, one string per
            // line, indexed by eStringIndex.
            string[] korean = File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "Resources/lang/str_ko.txt"));
            Click("OnTglKorean");
            Assert.Equal(korean[(int)eStringIndex.Options], TextOf("lblOptions"));
            // As in a toggle group, the language that is on stays on when gazed.
            Click("OnTglKorean");
            Assert.True(Host.Find("OnTglKorean").GetComponent<UnityEngine.UI.Toggle>().isOn);
            Click("OnBtnClose");
            Assert.False(Shown("PopupOptions"));

            // ToLobby restarts on the same prefs, so the options and the Korean choice must come
            // back from saved data and relabel the lobby as it loads.
            ToLobby();
            Assert.Equal(0, GlobalData.inst().m_options.bgm);
            Assert.Equal(0, GlobalData.inst().m_options.vibration);
            Assert.Equal(eLANGCODE.KO, LangManager.GetGameNationCode());
            Assert.Equal(korean[(int)eStringIndex.Options], TextOf("lblOptions"));
        }
    
        [Fact]
        public void The_language_switch_still_relabels_the_lobby_after_a_run()
        {
            ToRun();
            // Back ends the run; 3 s bring the result and 1.5 s more its buttons, and closing then
            // returns to a lobby loaded afresh in this process.
            Run("back", "wait 3", "wait 1.5");
            Click("OnBtnCloseScene");
            Click("ShowPage");
            Click("OnTglKorean");
            string[] korean = File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "Resources/lang/str_ko.txt"));
            // The label checked belongs to the second lobby of this process, so the language
            // switch must reach objects created after the run.
            Assert.Equal(korean[(int)eStringIndex.Options], TextOf("lblOptions"));
        }
    }
}
