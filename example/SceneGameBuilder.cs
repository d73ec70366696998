// The example host (it plays the part of the Unity editor's scenes and player loop): SceneGame,
// the run: the player's ship, the meteor and item spawners with their blank prefabs, the HUD and
// the tutorial, countdown, continue, pause and house-ad popups.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        static void BuildGame()
        {
            Camera cam = MainCamera();
            cam.transform.position = new Vector3(0f, -1.3f, -0.5f);
            Go("SceneGame", null).AddComponent<SceneGame>();
            GameCamera gameCamera = cam.gameObject.AddComponent<GameCamera>();
            CardboardRig();
            Sounds();
            Background();

            // player; the ship model is cloned under it at Start
            GameObject bulletParent = Go("m_bulletParent", null);
            GameObject bullet = Go("m_prefabBullet", bulletParent);
            Rb(bullet, true);
            csBullet csbullet = bullet.AddComponent<csBullet>();
            Body(bullet, "BULLET", 0.1f, true);
            Go("trail", bullet).AddComponent<ParticleSystem>();
            bullet.SetActive(false);

            GameObject playerGo = Go("Player", null, Vector3.zero);
            Rb(playerGo, false);
            Player player = playerGo.AddComponent<Player>();
            player.m_prefabBullet = csbullet;
            player.m_bulletParent = bulletParent;
            player.m_spaceParticle = Go("m_spaceParticle", null, new Vector3(0f, 10f, 0f)).AddComponent<ParticleSystem>();
            Set(player, "m_colorNormal", Color.white);
            Set(player, "m_colorInvincible", new Color(1f, 1f, 1f, 0.3f));
            Set(gameCamera, "m_target", playerGo.transform);

            // spawners, above the player: meteors and items fall toward it along -y
            GameObject meteorGo = Go("MeteorMgr", null, new Vector3(0f, 12f, 0f));
            MeteorMgr meteors = meteorGo.AddComponent<MeteorMgr>();
            meteors.m_prefabWarning = Go("m_prefabWarning", meteorGo, new Vector3(0f, -6f, 0f)).AddComponent<csWarning>();
            GameObject explosion = Go("m_prefabExplosion", meteorGo);
            meteors.m_prefabExplosion = explosion.AddComponent<ParticleSystem>();
            Rb(explosion, false);
            meteors.m_prefabSmallMeteors = new List<csMeteor> { Meteor("meteorSmall1", meteorGo), Meteor("meteorSmall2", meteorGo) };
            meteors.m_prefabBigMeteors = new List<csMeteor> { Meteor("meteorBig", meteorGo) };

            GameObject itemGo = Go("ItemMgr", null, new Vector3(0f, 12f, 0f));
            ItemMgr items = itemGo.AddComponent<ItemMgr>();
            GameObject energy = Go("m_prefabEnergy", itemGo);
            Rb(energy, false);
            energy.AddComponent<csPhysicsMove>();
            items.m_prefabEnergy = energy.AddComponent<csEnergy>();
            items.m_prefabEnergy.m_trHp = Go("m_trHp", energy).transform;
            Body(energy, "ENERGY", 0.5f, false);
            items.m_prefabItems = new List<csItem> { Item("item1", itemGo, 1, 70f), Item("item2", itemGo, 5, 30f) };
            GameObject score = UiGo("m_prefabScore", itemGo);
            items.m_prefabScore = score.AddComponent<csItemScore>();
            items.m_prefabScore.m_Text = Txt("m_Text", score, "");
            score.AddComponent<csLookAtCamera>();
            items.m_prefabItemGet = Go("m_prefabItemGet", itemGo).AddComponent<ParticleSystem>();

            // HUD
            GameObject canvas = UiGo("Canvas", null);
            PopupPause pause = null;
            GameObject hud = UiGo("PanelScore", canvas);
            PanelScore ps = hud.AddComponent<PanelScore>();
            ps.m_txtTutorial = Txt("m_txtTutorial", hud, "TUTORIAL").gameObject;
            ps.m_panelNormal = UiGo("m_panelNormal", hud);
            Label(eStringIndex.BestScore, ps.m_panelNormal);
            ps.m_txtBestScore = Txt("m_txtBestScore", ps.m_panelNormal, "");
            ps.m_panelChallenge = UiGo("m_panelChallenge", hud);
            ps.m_txtChallenge = Txt("m_txtChallenge", ps.m_panelChallenge, "");
            ps.m_txtMeteorKill = Txt("m_txtMeteorKill", ps.m_panelChallenge, "0");
            ps.m_panelCommon = UiGo("m_panelCommon", hud);
            ps.m_txtScore = Txt("m_txtScore", ps.m_panelCommon, "");
            ps.m_txtPoint = Txt("m_txtPoint", ps.m_panelCommon, "");
            Label(eStringIndex.UpgradePoints, ps.m_panelCommon);
            ps.m_txtUpgradePoint = Txt("m_txtUpgradePoint", ps.m_panelCommon, "");
            ps.m_txtHp = Label(eStringIndex.Hp, ps.m_panelCommon);
            ps.m_txtHp.gameObject.name = "m_txtHp";
            ps.m_listHp = new List<Image>();
            for (int i = 1; i <= 5; i++)
                ps.m_listHp.Add(Img("hp" + i, ps.m_panelCommon));
            ps.m_txtPlayTime = Txt("m_txtPlayTime", ps.m_panelCommon, "");
            ps.m_txtPlayTime.gameObject.SetActive(false);
            ps.m_txtFps = Txt("m_txtFps", hud, "");
            ps.m_txtFps.gameObject.SetActive(false);
            ps.m_hpEnable = Spr("hpEnable");
            ps.m_hpDisable = Spr("hpDisable");
            ps.m_sprPlay = Spr("play");
            ps.m_sprPause = Spr("pause");
            ps.m_imgPause = Img("m_imgPause", Btn("ShowPage", hud, () => pause.ShowPage()).gameObject);

            GameObject tutorial = UiGo("PanelTutorial", canvas);
            PanelTutorial pt = tutorial.AddComponent<PanelTutorial>();
            pt.m_imgClick = Img("m_imgClick", tutorial).gameObject;
            pt.m_txtEnd = Txt("m_txtEnd", tutorial, "TUTORIAL COMPLETE").gameObject;

            // countdown: sprites 3, 2, 1, GO
            GameObject start = UiGo("StartGame", canvas);
            StartGame sg = start.AddComponent<StartGame>();
            sg.m_Image = Img("m_Image", start);
            sg.m_lstImgStartGame = new[] { Spr("3"), Spr("2"), Spr("1"), Spr("GO") };
            sg.m_lstImgContinueGo = new[] { Spr("3"), Spr("2"), Spr("1"), Spr("GO") };

            GameObject cont = UiGo("PopupContinue", canvas);
            PopupContinue pc = cont.AddComponent<PopupContinue>();
            pc.m_txtMessage = Txt("m_txtMessage", cont, "");
            pc.m_buttons = UiGo("m_buttons", cont);
            pc.m_btnYes = Btn("m_btnYes", pc.m_buttons, pc.OnBtnYes);
            Label(eStringIndex.Yes, pc.m_btnYes.gameObject);
            pc.m_btnYesRatingUs = Btn("m_btnYesRatingUs", pc.m_buttons, pc.OnBtnYes);
            Label(eStringIndex.No, Btn("OnBtnNo", pc.m_buttons, pc.OnBtnNo).gameObject);

            GameObject pp = UiGo("PopupPause", canvas);
            pause = pp.AddComponent<PopupPause>();
            Label(eStringIndex.Pause, pp);
            Btn("PopupPause.OnBtnYes", pp, pause.OnBtnYes);
            Btn("PopupPause.OnBtnNo", pp, pause.OnBtnNo);

            GameObject ph = UiGo("PopupHouseAd", canvas);
            PopupHouseAd houseAd = ph.AddComponent<PopupHouseAd>();
            Btn("OnBtnHouseAd", ph, houseAd.OnBtnHouseAd);
            Btn("OnBtnClose", ph, houseAd.OnBtnClose);
        }

        // A meteor prefab; the spawner keeps it active until its pools are cloned.
        static csMeteor Meteor(string name, GameObject parent)
        {
            GameObject go = Go(name, parent);
            Rb(go, false);
            go.AddComponent<csPhysicsMove>();
            csMeteor m = go.AddComponent<csMeteor>();
            Body(go, "BOMB", 0.5f, false);
            return m;
        }

        static csItem Item(string name, GameObject parent, int score, float weight)
        {
            GameObject go = Go(name, parent);
            Rb(go, false);
            go.AddComponent<csPhysicsMove>();
            csItem item = go.AddComponent<csItem>();
            item.m_score = score;
            item.m_randomRange = weight;
            Body(go, "ITEM", 0.5f, false);
            return item;
        }
    }
}
