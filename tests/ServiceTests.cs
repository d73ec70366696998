/*
 * Exercises billing, achievements, saved games, ads, the item table, the house ad and the store
 * popup. Outcomes are checked through the service managers' state, static callback events and the
 * shared Log. Tests that subscribe to a static event unsubscribe in finally, so a failing
 * assertion cannot leave a handler that records into a later test's list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    // The public calls that nothing in the scenes starts, each run through its stand-in.
    public class ServiceTests : GameTest
    {
        /// <summary>
        /// Builds a purchase already in the PURCHASED state, so the tests vary only the product,
        /// payload and token.
        /// </summary>
        static GooglePurchaseTemplate Purchase(string sku, string payload, string token)
        {
            return new GooglePurchaseTemplate { SKU = sku, developerPayload = payload, token = token, state = GooglePurchaseState.PURCHASED };
        }

        [Fact]
        public void Billing_sets_up_refuses_purchases_and_takes_only_a_paid_purchase_with_the_payload_and_a_new_token()
        {
            Start();
            var reported = new List<string>();
            Action<bool, string> onPurchased = (ok, sku) => reported.Add(sku);
            GoogleAP.cbActionProductPurchased += onPurchased;
            try
            {
                GoogleAP ap = GoogleAP.inst();
                ap.Startup();
                GoogleAPInfo.SetProductInfo("coins", 100f, "KRW", true, 1, false);
                AndroidInAppPurchaseManager store = SA_Singleton<AndroidInAppPurchaseManager>.Instance;
                store.AddProduct("coins");
                ap.LoadStore();
                Assert.True(ap.CanBilling);
                // The inventory has details for no_ad even though only coins was added to the
                // store here.
                Assert.NotNull(ap.GetAndroidInventory().GetProductDetails("no_ad"));

                // Neither the failed no_ad purchase nor the unknown id reaches
                // cbActionProductPurchased.
                ap.Purchase(eInAppId.no_ad);
                Assert.Contains("inapp onPurchase: False", Log);
                Assert.False(ap.IsPurchased("no_ad"));
                ap.Purchase("unknown");
                Assert.Contains("inapp invalid purchase: unknown", Log);
                Assert.Empty(reported);

                Assert.False(ap.IsValidPayload("forged"));
                // The current payload is read from SmartPlayerPrefs under dpl. A purchase carrying
                // any other payload, as forged does, is logged and not reported.
                string payload = SmartPlayerPrefs.GetString("dpl");
                store.SetPurchased(Purchase("coins", "forged", "t0"));
                Assert.Contains("inapp onPurchase invalid dp", Log);
                Assert.Empty(reported);

                // A new token is consumed and reported; the payload then changes.
                store.SetPurchased(Purchase("coins", payload, "t1"));
                Assert.Contains("inapp onConsumed: True", Log);
                Assert.Equal(new[] { "coins" }, reported);
                // After a successful consume the stored payload is replaced, and the new value
                // passes IsValidPayload.
                string next = SmartPlayerPrefs.GetString("dpl");
                Assert.NotEqual(payload, next);
                Assert.True(ap.IsValidPayload(next));

                // A token already consumed is neither consumed nor reported again.
                Log.Clear();
                // The token t1 is reused with the fresh payload, so a valid payload alone does not
                // cause a second consume; reported keeps its single entry.
                store.SetPurchased(Purchase("coins", next, "t1"));
                Assert.DoesNotContain("inapp onConsumed: True", Log);
                Assert.Single(reported);
            }
            finally
            {
                GoogleAP.cbActionProductPurchased -= onPurchased;
            }
        }

        [Fact]
        public void Achievements_load_then_unlock_increment_reset_and_show()
        {
            Start();
            GooglePlayManager games = SA_Singleton<GooglePlayManager>.Instance;
            // A standard and an incremental achievement are registered with the play manager
            // before the system starts.
            games.AddAchievement("first", "First", GPAchievementType.TYPE_STANDARD, 0);
            games.AddAchievement("ten", "Ten", GPAchievementType.TYPE_INCREMENTAL, 10);
            GoogleAchievementSystem achievements = GoogleAchievementSystem.inst();
            achievements.Startup();

            // Updating before LoadAchievements only logs that the info is not loaded; after
            // loading, ids resolve against the registered list.
            achievements.UpdateAchievement("first");
            Assert.Contains("achievement info is not loaded", Log);
            achievements.LoadAchievements();
            Assert.True(achievements.IsLoaded);

            achievements.UpdateAchievement("first");
            // The count 3 moves ten to 3 current steps; the unknown id is logged and changes
            // nothing that is asserted.
            achievements.UpdateAchievement("ten", 3);
            achievements.UpdateAchievement("none");
            Assert.Equal(GPAchievementState.STATE_UNLOCKED, games.GetAchievement("first").State);
            Assert.Equal(3, games.GetAchievement("ten").CurrentSteps);
            Assert.Contains("achievement invalid id: none", Log);
            achievements.UpdateAchievement("first");
            Assert.Contains("achievement already unlocked achievement", Log);

            // An empty id resets both achievements: first is no longer unlocked and ten returns to
            // 0 steps.
            achievements.ResetAchievement("");
            Assert.NotEqual(GPAchievementState.STATE_UNLOCKED, games.GetAchievement("first").State);
            Assert.Equal(0, games.GetAchievement("ten").CurrentSteps);
            achievements.ShowAchievementUI();
            Assert.Contains("achievements ui", Log);
        }

        [Fact]
        public void Saved_games_load_back_and_the_newer_snapshot_wins_a_conflict()
        {
            Start();
            var loaded = new List<byte[]>();
            Action<GP_Snapshot> onLoaded = s => loaded.Add(s.bytes);
            GoogleSavedGames.cbActionGameDataLoadResult += onLoaded;
            try
            {
                GoogleSavedGames saves = GoogleSavedGames.inst();
                saves.Startup();
                saves.SaveGameData(new byte[] { 1 }, "slot");
                saves.LoadGameData();
                // Each load delivers the snapshot bytes through cbActionGameDataLoadResult, so the
                // last list entry holds the latest load.
                Assert.Equal(new byte[] { 1 }, loaded.Last());

                saves.SaveGameData(new byte[] { 2 }, "slot");
                saves.LoadGameData();
                Assert.Equal(new byte[] { 2 }, loaded.Last());

                // A stored snapshot newer than the one being saved is kept.
                SA_Singleton<GooglePlaySavedGamesManager>.Instance.LoadAvailableSavedGames();
                // long.MaxValue makes the stored snapshot newer than anything being saved, so
                // saving {3} still loads {2}.
                SA_Singleton<GooglePlaySavedGamesManager>.Instance.AvailableGameSaves[0].LastModifiedTimestamp = long.MaxValue;
                saves.SaveGameData(new byte[] { 3 }, "slot");
                saves.LoadGameData();
                Assert.Equal(new byte[] { 2 }, loaded.Last());

                // The saved-games UI's new-save button with no data given saves nothing.
                saves.ShowSavedGamesUI();
                SA_Singleton<GooglePlaySavedGamesManager>.Instance.PressNewSaveButton();
                Assert.Contains("gsg data is null", Log);
            }
            finally
            {
                GoogleSavedGames.cbActionGameDataLoadResult -= onLoaded;
            }
        }

        [Fact]
        public void Ads_interstitial_reloads_after_closing_banners_show_hide_and_come_back_and_videos_report()
        {
            Start();
            int opened = 0, closed = 0;
            var videos = new List<bool>();
            Action onOpened = () => opened++, onClosed = () => closed++;
            Action<bool> onVideo = videos.Add;
            GoogleAdMob.cbActionInterstitialOpened += onOpened;
            GoogleAdMob.cbActionInterstitialClosed += onClosed;
            UnityAds.cbActionShowResult += onVideo;
            try
            {
                // A tenth of a second passes before the interstitial's readiness is checked.
                Run("wait 0.1");
                GoogleAdMob admob = GoogleAdMob.inst();
                Assert.True(admob.IsInterstitialAdReady);
                // Showing opens and closes the ad once each, and it is ready again right after, so
                // a closed interstitial is reloaded without any wait.
                admob.ShowInterstitialAd();
                Assert.Equal(1, opened);
                Assert.Equal(1, closed);
                Assert.True(admob.IsInterstitialAdReady);

                admob.CreateBanner();
                Run("wait 0.1");
                Assert.True(admob.IsBannerReady);
                Assert.Contains("ad: banner show", Log);
                admob.HideBanner();
                Assert.Contains("ad: banner hide", Log);
                // DestroyBanner clears readiness; ShowBanner afterwards makes a new banner, which
                // is ready after the next wait.
                admob.DestroyBanner();
                Assert.False(admob.IsBannerReady);
                admob.ShowBanner();
                Run("wait 0.1");
                Assert.True(admob.IsBannerReady);

                // With no network a banner fails to load; 15 s later it is made again and loads.
                admob.DestroyBanner();
                SA_Singleton<AndroidAdMobController>.Instance.IsNetworkReachable = false;
                admob.CreateBanner();
                Run("wait 0.1");
                Assert.False(admob.IsBannerReady);
                SA_Singleton<AndroidAdMobController>.Instance.IsNetworkReachable = true;
                // 15.5 s covers the retry interval with half a second to spare.
                Run("wait 15.5");
                Assert.True(admob.IsBannerReady);

                UnityAds.inst().ShowRewardedAd();
                UnityAds.inst().ShowAd();
                // Both the rewarded and the plain video report true through cbActionShowResult,
                // and each logs its own finish analytics line.
                Assert.Equal(new[] { true, true }, videos);
                Assert.Equal(2, Log.Count(l => l.StartsWith("analytics: VR_Unity_Ads Finish")));
            }
            finally
            {
                GoogleAdMob.cbActionInterstitialOpened -= onOpened;
                GoogleAdMob.cbActionInterstitialClosed -= onClosed;
                UnityAds.cbActionShowResult -= onVideo;
            }
        }

        [Fact]
        public void The_item_table_reads_its_rows_and_skips_blanks_and_comments()
        {
            // No Start is needed; LoadData reads the table straight into m_lstItemData, which ends
            // with four rows once blanks and comments are skipped.
            ItemDataMgr items = new ItemDataMgr();
            Assert.True(items.LoadData());
            Assert.Equal(4, items.m_lstItemData.Count);
            // Row 1 is coin with score 20, and row 2 has a random range of 15.
            Assert.Equal("coin", items.m_lstItemData[1].m_name);
            Assert.Equal(20, items.m_lstItemData[1].m_score);
            Assert.Equal(15f, items.m_lstItemData[2].m_randomRange);
        }

        [Fact]
        public void The_house_ad_opens_its_store_page_and_closes_and_the_store_popup_shows()
        {
            ToRun();
            PopupHouseAd houseAd = PopupHouseAd.inst();
            // IsFirst is true before the first ShowPage and false after it.
            Assert.True(houseAd.IsFirst());
            houseAd.ShowPage();
            Assert.True(Shown("PopupHouseAd"));
            Assert.False(houseAd.IsFirst());
            // The click opens the store page built from m_storePackage, marks the ad as clicked
            // and closes the popup.
            Click("OnBtnHouseAd");
            Assert.Contains("open url: market://details?id=" + PopupHouseAd.m_storePackage, Log);
            Assert.True(houseAd.IsClicked());
            Assert.False(Shown("PopupHouseAd"));

            houseAd.ShowPage();
            Run("back");
            Assert.False(Shown("PopupHouseAd"));

            // The waits and the back end the run, and OnBtnCloseScene leaves the scene that
            // follows. The store popup then closes on the first back, and the second back quits.
            Run("wait 4.5", "back", "wait 3", "wait 1.5");
            Click("OnBtnCloseScene");
            PopupStore.inst().ShowPage();
            Assert.True(Shown("PopupStore"));
            Run("back");
            Assert.False(Shown("PopupStore"));
            Assert.DoesNotContain("quit", Log);
            Run("back");
            Assert.Contains("quit", Log);
        }
    }
}
