/*
 * Game-scene tests: each reaches a run through GameTest's helpers, then spawns meteors and items
 * itself by taking a free pooled clone and calling its Shoot, and lets the game play out with
 * short waits before checking HP, score, points, scene state, Time.timeScale and the log. Free
 * finds such a clone, and Hit uses it to drop a meteor with a chosen damage onto the player. The
 * waits follow the game's timers: 1.2 s to load the game scene, 4.5 s of countdown, 1.6 s after a
 * hit before the next hit or the popup, and 3 s from a run's end to the result scene.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class RunTests : GameTest
    {
        // A free pooled clone of the spawner's prefabs, as MeteorMgr and ItemMgr take them.
        static T Free<T>(MonoBehaviour spawner, System.Collections.Generic.IEnumerable<T> prefabs) where T : Component
        {
            // This searches inactive children too, skips the prefab objects themselves and returns
            // the first inactive clone; First throws when every clone is in use.
            return spawner.GetComponentsInChildren<T>(true).First(c => !c.gameObject.activeSelf && !prefabs.Contains(c));
        }

        // Shoots a meteor down through the player, as MeteorMgr shoots them.
        static void Hit(int damage)
        {
            // Any free meteor serves, small or big, since its damage is overwritten next.
            csMeteor meteor = Free(MeteorMgr.inst(), MeteorMgr.inst().m_prefabSmallMeteors.Concat(MeteorMgr.inst().m_prefabBigMeteors));
            meteor.m_damage = damage;
            // It starts half a unit above the ship, so it reaches the ship within the 0.1 s waits
            // that follow a hit.
            meteor.Shoot(Player.inst().Position + new Vector3(0f, 0.5f, 0f), -400f, 0f, 1f, 1f, true);
        }

        /// <summary>
        /// In these tests a ship starts a run with 3 HP.
        /// </summary>
        static int Hp { get { return Player.inst().m_hp; } }

        [Fact]
        public void A_run_counts_down_flies_the_ship_in_then_tilt_steers_and_the_score_grows()
        {
            ToLobby();
            // The FPS option is switched on directly, so the game shows its FPS label.
            GlobalData.inst().m_options.fps = 1;
            Run("wait 2");
            Click("m_btnStart");
            Run("wait 1.2");
            // Worked: 1.2 s after Start the game scene is in Ready, showing the countdown sprite
            // 3, and the ship is still below, flying in.
            Assert.Equal(eSceneState.Ready, SceneGame.inst().GetState());
            Assert.Equal("3", StartGame.inst().m_Image.sprite.name);
            Assert.Contains("sound: Game_ShipFlyIn", Log);
            Assert.True(Player.inst().transform.localPosition.y < -1f);

            Run("wait 4.5");
            Assert.True(SceneGame.inst().IsPlaying());
            // After 4.5 s more the countdown is over and the ship sits at y 0.
            Assert.Equal(0f, Player.inst().transform.localPosition.y, 3);
            Assert.StartsWith("PLAYTIME ", TextOf("m_txtPlayTime"));
            Assert.Equal("FPS 60", TextOf("m_txtFps"));

            float x = Player.inst().Position.x;
            Run("tilt -10", "wait 1");
            // A negative tilt moves the ship toward larger x within 1 s.
            Assert.True(Player.inst().Position.x > x + 0.5f);
            Run("tilt 3", "wait 2");
            x = Player.inst().Position.x;
            Run("wait 0.5");
            // With tilt 3 the ship has settled after 2 s and keeps its x over the next 0.5 s.
            Assert.Equal(x, Player.inst().Position.x);
            Run("tilt 10", "wait 1");
            // A tilt of 10 moves it the other way, by more than 0.5.
            Assert.True(Player.inst().Position.x < x - 0.5f);

            long score = (long)Player.inst().Score;
            // Worked: 1 + 2 + 0.5 + 1 = 4.5 s have passed since play began, and the score must lie
            // between 45 and 60; the labels show it as a whole number.
            Assert.InRange(score, 45, 60);
            Assert.Equal("SCORE " + score, TextOf("m_txtScore"));
            // On a fresh prefs file the best score follows the current one.
            Assert.Equal(score.ToString(), TextOf("m_txtBestScore"));
        }

        [Fact]
        public void Meteors_cost_hp_and_give_invincibility_items_add_points_energy_heals_or_scores()
        {
            ToRun();
            Hit(1);
            Run("wait 0.1");
            // Worked: 3 − 1 = 2 HP, and the third HP icon, index 2, turns to the disabled sprite.
            Assert.Equal(2, Hp);
            Assert.Equal("hpDisable", PanelScore.inst().m_listHp[2].sprite.name);
            Assert.Equal("hpEnable", PanelScore.inst().m_listHp[1].sprite.name);
            Assert.Contains("sound: Game_Explosion_Small", Log);

            Hit(1);
            Run("wait 0.1");
            // A second hit right after the first changes nothing, because the ship is briefly
            // invincible.
            Assert.Equal(2, Hp);
            Run("wait 1.5");
            Hit(1);
            Run("wait 0.1");
            // 1.5 s later the invincibility is over and the third hit counts: 2 − 1 = 1.
            Assert.Equal(1, Hp);
            Run("wait 1.6");

            // Energy heals while HP is short, then turns into points at full HP.
            ItemMgr items = ItemMgr.inst();
            csEnergy energy = Free(items, new[] { items.m_prefabEnergy });
            energy.Shoot(Player.inst().Position, 0f);
            Run("wait 0.1");
            // Energy heals one point while HP is short, from 1 to 2.
            Assert.Equal(2, Hp);
            Player.inst().m_hp = Player.inst().m_maxHp;
            energy = Free(items, new[] { items.m_prefabEnergy });
            energy.Shoot(Player.inst().Position, 0f);
            Run("wait 0.1");
            // At full HP the same item adds its m_score to the run's points instead.
            Assert.Equal(energy.m_score, Player.inst().Points);

            // Items add points, doubled with double points, to the run and to the saved points.
            GlobalData.inst().m_isDoublePoint = true;
            csItem item = Free(items, items.m_prefabItems);
            item.Shoot(Player.inst().Position, 0f);
            Run("wait 0.1");
            // Worked: the energy's points plus the item's m_score doubled, since double points is
            // on.
            int points = energy.m_score + 2 * item.m_score;
            Assert.Equal(points, Player.inst().Points);
            Assert.Equal(points, PlayerData.inst().m_upgradePoint);
            // Both saved counters equal the run's points, so a fresh prefs file starts them at
            // zero.
            Assert.Equal(points, PlayerData.inst().m_totalPoints);
            // The label wraps the number in a yellow rich-text color tag.
            Assert.Equal("POINT <color=#ffff00>" + points + "</color>", TextOf("m_txtPoint"));
            Assert.Contains("sound: Game_Item", Log);
        }

        [Fact]
        public void Small_meteors_come_first_and_a_big_one_follows_its_warning()
        {
            ToRun();
            MeteorMgr meteors = MeteorMgr.inst();
            var prefabs = meteors.m_prefabSmallMeteors.Concat(meteors.m_prefabBigMeteors).ToList();
            // Only active meteors are counted: without the inactive flag, GetComponentsInChildren
            // skips pooled clones not in use, and the prefabs are left out.
            System.Func<System.Collections.Generic.List<csMeteor>> live = () => meteors.GetComponentsInChildren<csMeteor>().Where(m => !prefabs.Contains(m)).ToList();
            int steps = 0;
            // This polls in 0.5 s steps, at most 40 of them or 20 s in all, until a warning
            // appears.
            while (meteors.GetComponentsInChildren<csWarning>().Length == 0 && steps++ < 40)
                Run("wait 0.5");
            Assert.True(steps < 40);
            // Before the warning at least two small meteors fly and no big one does.
            Assert.True(live().Count(m => !m.m_isBigSize) >= 2);
            Assert.DoesNotContain(live(), m => m.m_isBigSize);

            Run("wait 2");
            // 2 s after the warning a big meteor is flying.
            Assert.Contains(live(), m => m.m_isBigSize);

            // A meteor shot without collision is tinted red; shot again with collision, it has
            // its own color back.
            csMeteor meteor = Free(meteors, prefabs);
            Material material = meteor.gameObject.GetComponentInChildren<Renderer>(true).material;
            // A known color with red 0.5 lets the tint be told apart from the meteor's own color.
            material.color = new Color(0.5f, 0.4f, 0.3f);
            meteor.Shoot(new Vector3(0f, 40f, 0f), 0f, 0f, 1f, 1f, false);
            // Shot without collision, the meteor turns red, so its red channel is 1.
            Assert.Equal(1f, material.color.r);
            meteor.SetCollision();
            meteor.Shoot(new Vector3(0f, 40f, 0f), 0f, 0f, 1f, 1f, true);
            // After SetCollision and a shot with collision, the stored color with red 0.5 is back.
            Assert.Equal(0.5f, material.color.r);
        }

        [Fact]
        public void At_zero_hp_the_continue_popup_offers_two_continues_then_the_ship_falls_and_the_result_loads()
        {
            ToRun();
            for (int i = 1; i <= 2; i++)
            {
                // 3 damage takes all 3 HP.
                Hit(3);
                Run("wait 1.6");
                Assert.True(Shown("PopupContinue"));
                Assert.Equal("Continue Game?", TextOf("m_txtMessage"));
                Assert.Equal(eSceneState.AskContinue, SceneGame.inst().GetState());
                // The popup stops time while it waits for an answer.
                Assert.Equal(0f, Time.timeScale);

                Click("m_btnYes");
                Assert.False(Shown("PopupContinue"));
                // Yes refills HP to 3 and restarts the countdown.
                Assert.Equal(3, Hp);
                Assert.Equal(eSceneState.ReadyCount, SceneGame.inst().GetState());
                // Worked: 4.5 + 2.1 = 6.6 s until the run is playing again.
                Run("wait 4.5", "wait 2.1");
                Assert.True(SceneGame.inst().IsPlaying());
            }

            Hit(3);
            Run("wait 1.6");
            // After two continues the third death shows no popup, and the ship falls.
            Assert.False(Shown("PopupContinue"));
            Assert.Equal(Player.eState.Dying, Player.inst().GetState());
            Assert.Contains("sound: Game_Shipfall", Log);
            // The run counts once, not once per continue.
            Assert.Equal(1, PlayerData.inst().m_gameCount);

            Run("wait 3");
            Assert.Contains("sound: Game_Explosion_Small", Log);
            // 3 s after the fall the result scene loads.
            Assert.Equal("SceneResult", Scene);
            Start();
            // The restart shows that the game count was saved.
            Assert.Equal(1, PlayerData.inst().m_gameCount);
        }

        [Fact]
        public void The_rating_popup_continues_the_run_when_rated_and_ends_it_otherwise()
        {
            ToRun();
            Hit(1);
            // The hit leaves 2 HP, so the refill below can be seen.
            Run("wait 0.1");
            PopupRatingUsAN.ShowPopup();
            // The rating popup asks in place of the continue popup, in the same state.
            Assert.Equal(eSceneState.AskContinue, SceneGame.inst().GetState());
            AndroidRateUsPopUp.Answer(AndroidDialogResult.RATED);
            // Rating refills HP to 3 and resumes through the countdown.
            Assert.Equal(3, Hp);
            Assert.Equal(eSceneState.ReadyCount, SceneGame.inst().GetState());
            Run("wait 4.5", "wait 2.1");
            Assert.True(SceneGame.inst().IsPlaying());

            PopupRatingUsAN.ShowPopup();
            AndroidRateUsPopUp.Answer(AndroidDialogResult.DECLINED);
            // Declining ends the run: the ship falls, and the result follows 3 s later.
            Assert.Equal(Player.eState.Dying, Player.inst().GetState());
            Run("wait 3");
            Assert.Equal("SceneResult", Scene);
        }

        [Fact]
        public void Hard_mode_fires_by_itself_bullets_kill_meteors_and_the_result_shows_hard_numbers()
        {
            ToLobby();
            // Hard mode is set directly on GlobalData before the run starts.
            GlobalData.inst().GameMode = eGameMode.Hard;
            Run("wait 2");
            Click("m_btnStart");
            // Worked: 1.2 s to load plus 4.5 s of countdown.
            Run("wait 1.2", "wait 4.5");
            Assert.Equal("HARD", TextOf("m_txtChallenge"));
            Assert.True(Shown("m_panelChallenge"));
            // Hard runs show the challenge panel instead of the normal one.
            Assert.False(Shown("m_panelNormal"));

            csMeteor meteor = Free(MeteorMgr.inst(), MeteorMgr.inst().m_prefabSmallMeteors.Concat(MeteorMgr.inst().m_prefabBigMeteors));
            meteor.m_isBigSize = false;
            // A small meteor 3 units above the ship is placed for the ship's own fire to hit.
            meteor.Shoot(Player.inst().Position + new Vector3(0f, 3f, 0f), 0f, 0f, 1f, 1f, true);
            Run("wait 1.6");
            Assert.Contains("sound: Game_PhotonLaser", Log);
            // The firing sound and a bullet explosion both appear in the log; the explosion is
            // matched by prefix.
            Assert.Contains(Log, l => l.StartsWith("sound: Game_BulletExplode"));
            long kills = Player.inst().MeteorKill;
            // There is at least one kill, and the label shows the same count.
            Assert.True(kills >= 1);
            Assert.Equal(kills.ToString(), TextOf("m_txtMeteorKill"));

            // Energy always heals in Hard mode: at full HP it gives no points.
            ItemMgr items = ItemMgr.inst();
            Free(items, new[] { items.m_prefabEnergy }).Shoot(Player.inst().Position, 0f);
            Run("wait 0.1");
            // At full HP, energy gives no points in Hard mode, so Points stays 0.
            Assert.Equal(0, Player.inst().Points);

            Run("back", "wait 3");
            Assert.Equal("SceneResult", Scene);
            Assert.True(Shown("m_panelChallenge"));
            Assert.Equal("HARD SCORE", TextOf("m_txtChallengeScoreName"));
            Assert.Equal("METEOR KILL", TextOf("m_txtChallengeMeteorKillName"));
            Assert.Equal(GlobalData.inst().m_resultMeteorKill.ToString(), TextOf("m_txtChallengeMeteorKill"));
            // The result may also count kills made after the reading above, so it is at least that
            // count.
            Assert.True(GlobalData.inst().m_resultMeteorKill >= kills);
        }

        [Fact]
        public void The_tutorial_runs_its_steps_taps_reverse_and_its_end_starts_a_normal_run()
        {
            ToLobby();
            Click("ShowPage");
            // The tutorial option sets m_tutorialShow to 1.
            Click("m_tglTutorial");
            Click("OnBtnClose");
            Assert.Equal(1, PlayerData.inst().m_tutorialShow);
            Run("wait 2");
            Click("m_btnStart");
            Run("wait 1.2");
            // With it set, the run opens in the Tutorial state rather than Ready.
            Assert.Equal(eSceneState.Tutorial, SceneGame.inst().GetState());
            Assert.True(Shown("m_txtTutorial"));

            Run("wait 4");
            // After 4 s the tutorial stops time and shows a click prompt, with the ship to the
            // right of x 0.5.
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Shown("m_imgClick"));
            float x = Player.inst().Position.x;
            Assert.True(x > 0.5f);

            Run("tap", "wait 2");
            // A tap resumes time and hides the prompt, and the ship moves back left.
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Shown("m_imgClick"));
            Assert.True(Player.inst().Position.x < x);

            Run("wait 2.5", "tap", "wait 2.2");
            // 2.5 s, another tap and 2.2 s more bring the end text.
            Assert.True(Shown("m_txtEnd"));
            Run("wait 2.6");
            // 2.6 s later the flag is cleared and the scene is in Ready, starting a normal run's
            // countdown.
            Assert.Equal(0, PlayerData.inst().m_tutorialShow);
            Assert.Equal(eSceneState.Ready, SceneGame.inst().GetState());
        }

        [Fact]
        public void Pause_yes_resumes_through_the_countdown_and_no_ends_the_run()
        {
            ToCountdown();
            Click("ShowPage");
            // During the countdown ShowPage does not pause.
            Assert.False(Shown("PopupPause"));
            Run("wait 3.5");
            // Worked: Click waits 1 s, and 3.5 s more completes the 4.5 s countdown.
            Assert.True(SceneGame.inst().IsPlaying());
            Click("ShowPage");
            Assert.True(Shown("PopupPause"));
            Assert.Equal(eSceneState.Pause, SceneGame.inst().GetState());
            float score = Player.inst().Score;
            Run("wait 1");
            // While paused, the score does not grow over 1 s.
            Assert.Equal(score, Player.inst().Score);

            Click("PopupPause.OnBtnYes");
            Assert.False(Shown("PopupPause"));
            // Yes resumes through the countdown, not straight into play.
            Assert.Equal(eSceneState.ReadyCount, SceneGame.inst().GetState());
            Run("wait 4.5");
            Assert.True(SceneGame.inst().IsPlaying());

            Click("ShowPage");
            Click("PopupPause.OnBtnNo");
            // No ends the run at once: the ship falls, and the result loads 3 s later.
            Assert.Equal(Player.eState.Dying, Player.inst().GetState());
            Run("wait 3");
            Assert.Equal("SceneResult", Scene);
        }

        [Fact]
        public void The_result_shows_the_run_buttons_come_after_a_moment_then_play_again_or_close()
        {
            ToRun();
            // 2 s of play, then back, and 3 s to the result.
            Run("wait 2", "back", "wait 3");
            Assert.Equal("SceneResult", Scene);
            Assert.True(Shown("m_panelNormal"));
            Assert.False(Shown("m_panelChallenge"));
            Assert.Equal(GlobalData.inst().m_resultScore.ToString(), TextOf("m_txtScore"));
            // 2 s of play score at least 20.
            Assert.True(GlobalData.inst().m_resultScore >= 20);
            Assert.Equal(PlayerData.inst().m_bestScore.ToString(), TextOf("m_txtBestScore"));
            // On a fresh prefs file this run is the best score.
            Assert.Equal(GlobalData.inst().m_resultScore, PlayerData.inst().m_bestScore);
            Assert.False(Shown("m_panelButtons"));
            Run("wait 1.5");
            // The buttons show 1.5 s after the result loads.
            Assert.True(Shown("m_panelButtons"));

            Click("OnBtnPlay");
            Assert.Equal("SceneGame", Scene);
            // Play again loads the game scene; a full run, back, 3 s and 1.5 s bring the result
            // buttons, and closing returns to the lobby.
            Run("wait 4.5", "back", "wait 3", "wait 1.5");
            Click("OnBtnCloseScene");
            Assert.Equal("SceneLobby", Scene);
        }
    }
}
