/*
 * Checks that player progress, options, the double-points flag and language come back after a
 * second Start, that ship upgrade points loaded above a cap are clamped, and that SmartPlayerPrefs
 * stores keys under a transformed name. PoolTests checks that ObjectPool reuses and grows its
 * clones and that MultiObjectPool's weighted pick skips zero-weight entries. Each test begins from
 * GameTest's Start or ToLobby and reads state back through the singletons' inst() calls.
 */
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SaveTests : GameTest
    {
        [Fact]
        public void Player_data_options_double_points_and_language_survive_a_restart()
        {
            ToLobby();
            PlayerData pd = PlayerData.inst();
            string userId = pd.UserId;
            pd.m_bestScore = 4321;
            pd.m_stdTotalScore = 77;
            pd.m_totalPoints = 900;
            pd.m_upgradePoint = 345;
            pd.m_gameCount = 6;
            pd.m_continue_2 = 2;
            pd.m_selectedShip = 2;
            pd.m_totalPlaySeconds = 3600;
            pd.GetShipData(2).m_isUsable = true;
            pd.GetShipData(2).m_hpPoint = 0;
            pd.GetShipData(2).m_horzSpeedPoint = 3;
            // Options, double points and language are each written through their own call after
            // SaveData, so the test covers several separate ways of persisting state.
            pd.SaveData();
            GlobalData.inst().m_options.soundFx = 0;
            GlobalData.inst().SaveOptions();
            GlobalData.inst().SetDoublePoints(true);
            LangManager.Manager.ChangeNationCode(eLANGCODE.KO);

            Start();
            // pd is fetched again after Start, so every assertion reads the instance Start set up
            // rather than the object edited above.
            pd = PlayerData.inst();
            Assert.Equal(userId, pd.UserId);
            Assert.Equal(4321, pd.m_bestScore);
            Assert.Equal(77, pd.m_stdTotalScore);
            Assert.Equal(900, pd.m_totalPoints);
            Assert.Equal(345, pd.m_upgradePoint);
            Assert.Equal(6, pd.m_gameCount);
            Assert.Equal(2, pd.m_continue_2);
            Assert.Equal(2, pd.m_selectedShip);
            Assert.Equal(3600, pd.m_totalPlaySeconds);
            Assert.True(pd.GetShipData(2).m_isUsable);
            Assert.Equal(3, pd.GetShipData(2).m_horzSpeedPoint);
            Assert.Equal(0, GlobalData.inst().m_options.soundFx);
            Assert.True(GlobalData.inst().m_isDoublePoint);
            Assert.Equal(eLANGCODE.KO, LangManager.GetGameNationCode());
        }

        [Fact]
        public void Saved_upgrade_points_past_a_ships_maximum_are_cut_to_its_maximum_on_load()
        {
            Start();
            // 99 is above both caps; after reloading, the assertions expect 35 for ship 0's
            // acceleration and 4 for ship 1's horizontal speed.
            PlayerData.inst().GetShipData(0).m_horzAccelPoint = 99;
            PlayerData.inst().GetShipData(1).m_horzSpeedPoint = 99;
            PlayerData.inst().SaveData();

            Start();
            Assert.Equal(35, PlayerData.inst().GetShipData(0).m_horzAccelPoint);
            Assert.Equal(4, PlayerData.inst().GetShipData(1).m_horzSpeedPoint);
        }

        [Fact]
        public void Saved_keys_and_values_are_encrypted()
        {
            Start();
            Assert.True(SmartPlayerPrefs.HasKey("dodge_id"));
            // The key is found through SmartPlayerPrefs but not under its plain name in
            // PlayerPrefs, so stored keys are transformed. Crypto must give the same result on
            // every call, or a saved key could not be looked up again.
            Assert.False(PlayerPrefs.HasKey("dodge_id"));
            Assert.Equal(SmartPlayerPrefs.Crypto("account"), SmartPlayerPrefs.Crypto("account"));
            Assert.NotEqual("account", SmartPlayerPrefs.Crypto("account"));
        }
    }

    public class PoolTests : GameTest
    {
        [Fact]
        public void A_pool_hands_out_free_clones_grows_when_none_is_free_and_disables_with_its_prefab()
        {
            Start();
            GameObject parent = new GameObject("parent");
            GameObject prefab = new GameObject("prefab");
            ObjectPool pool = new ObjectPool(prefab, parent);
            pool.CloneObjects(2);
            // Two clones give two children of the parent, so the child count measures the pool's
            // size.
            Assert.Equal(2, parent.transform.childCount);
            pool.DisablePrefab();
            Assert.False(prefab.activeSelf);

            GameObject first = pool.GetDisabledObject();
            Assert.False(first.activeSelf);
            // Until a clone is activated, the same one keeps coming back, so a caller must
            // SetActive(true) to claim it.
            Assert.Same(first, pool.GetDisabledObject());
            first.SetActive(true);
            GameObject second = pool.GetDisabledObject();
            Assert.NotSame(first, second);
            second.SetActive(true);
            // With both clones active, the pool makes a third, named exactly like the prefab with
            // no clone suffix.
            GameObject third = pool.GetDisabledObject();
            Assert.False(third.activeSelf);
            Assert.Equal(3, parent.transform.childCount);
            Assert.Equal("prefab", third.name);
        }

        [Fact]
        public void A_weighted_pick_never_takes_a_pool_of_weight_zero()
        {
            Start();
            MultiObjectPool pools = new MultiObjectPool();
            pools.AddPrefab(new GameObject("never"), null, 0f);
            pools.AddPrefab(new GameObject("always"), null, 1f);
            // Fifty draws with weights 0 and 1 must all return the weight-1 prefab.
            for (int i = 0; i < 50; i++)
                Assert.Equal("always", pools.GetRandomRangeObject().name);
        }
    }
}
