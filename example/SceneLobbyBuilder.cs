// The example host (it plays the part of the Unity editor's scenes and player loop): SceneLobby,
// the ship carousel with buying and upgrades, the options and message popups.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        static void BuildLobby()
        {
            MainCamera();
            SceneLobby lobby = Go("SceneLobby", null).AddComponent<SceneLobby>();
            CardboardRig();
            Sounds();
            Background();

            // The ship models are cloned under ShipSelect from this holder.
            ShipSelect ss = Go("ShipSelect", null, new Vector3(0f, 0f, 5f)).AddComponent<ShipSelect>();
            GameObject holder = Go("m_prefabShipParent", ss.gameObject);
            csLobbyShip lobbyShip = holder.AddComponent<csLobbyShip>();
            lobbyShip.m_txtShipName = Txt("m_txtShipName", holder, "");
            lobbyShip.m_imgLock = Img("m_imgLock", holder);
            ss.m_prefabShipParent = lobbyShip;

            GameObject canvas = UiGo("Canvas", null);
            lobby.m_panelTest = UiGo("m_panelTest", canvas);

            PopupOptions options = null;
            GameObject top = MoveUI("panelTop", canvas, new Vector2(0f, 400f));
            GameObject stats = MoveUI("panelStats", canvas, new Vector2(-800f, 0f));
            GameObject bottom = MoveUI("panelBottom", canvas, new Vector2(0f, -400f));
            ss.m_lstMoveUI = new List<csMoveUI> { top.GetComponent<csMoveUI>(), stats.GetComponent<csMoveUI>(), bottom.GetComponent<csMoveUI>() };

            // top: scores, options, ranking, double points
            Label(eStringIndex.BestScore, top);
            ss.m_txtBestScore = Txt("m_txtBestScore", top, "");
            Label(eStringIndex.UpgradePoints, top);
            ss.m_txtUpgradePoint = Txt("m_txtUpgradePoint", top, "");
            Label(eStringIndex.Options, Btn("ShowPage", top, () => options.ShowPage()).gameObject);
            Label(eStringIndex.Ranking, Btn("OnBtnRanking", top, ss.OnBtnRanking).gameObject);
            lobby.m_btnDoublePoints = Btn("m_btnDoublePoints", top, lobby.OnBtnDoublePoints);
            lobby.m_txtDoublePointsTime = Txt("m_txtDoublePointsTime", lobby.m_btnDoublePoints.gameObject, "");

            // stats: gauges and upgrade buttons of the selected ship
            ss.m_txtSpeedName = Txt("m_txtSpeedName", stats, "SPEED");
            ss.m_imgSpeedMax = Img("m_imgSpeedMax", stats);
            ss.m_imgSpeedMin = Img("m_imgSpeedMin", stats);
            ss.m_txtSpeedValue = Txt("m_txtSpeedValue", stats, "");

            ss.m_txtHorzAccelName = Label(eStringIndex.Acceleration, stats);
            ss.m_txtHorzAccelName.gameObject.name = "m_txtHorzAccelName";
            ss.m_imgHorzAccelMax = Img("m_imgHorzAccelMax", stats);
            ss.m_imgHorzAccelUpgrade = Img("m_imgHorzAccelUpgrade", stats);
            ss.m_imgHorzAccelMin = Img("m_imgHorzAccelMin", stats);
            ss.m_txtHorzAccelValue = Txt("m_txtHorzAccelValue", stats, "");
            ss.m_btnUpgradeAccel = Btn("m_btnUpgradeAccel", stats, ss.OnBtnUpgradeHorzAccel);
            ss.m_txtUpgradeAccelBtn = Txt("m_txtUpgradeAccelBtn", ss.m_btnUpgradeAccel.gameObject, "");

            ss.m_txtHorzSpeedName = Label(eStringIndex.Speed, stats);
            ss.m_txtHorzSpeedName.gameObject.name = "m_txtHorzSpeedName";
            ss.m_imgHorzSpeedMax = Img("m_imgHorzSpeedMax", stats);
            ss.m_imgHorzSpeedUpgrade = Img("m_imgHorzSpeedUpgrade", stats);
            ss.m_imgHorzSpeedMin = Img("m_imgHorzSpeedMin", stats);
            ss.m_txtHorzSpeedValue = Txt("m_txtHorzSpeedValue", stats, "");
            ss.m_btnUpgradeSpeed = Btn("m_btnUpgradeSpeed", stats, ss.OnBtnUpgradeHorzSpeed);
            ss.m_txtUpgradeSpeedBtn = Txt("m_txtUpgradeSpeedBtn", ss.m_btnUpgradeSpeed.gameObject, "");

            ss.m_txtHpName = Label(eStringIndex.Hp, stats);
            ss.m_txtHpName.gameObject.name = "m_txtHpName";
            ss.m_imgHpMax = Img("m_imgHpMax", stats);
            ss.m_imgHpUpgrade = Img("m_imgHpUpgrade", stats);
            ss.m_imgHpMin = Img("m_imgHpMin", stats);
            ss.m_txtHpValue = Txt("m_txtHpValue", stats, "");
            ss.m_btnUpgradeHp = Btn("m_btnUpgradeHp", stats, ss.OnBtnUpgradeHp);
            ss.m_txtUpgradeHpBtn = Txt("m_txtUpgradeHpBtn", ss.m_btnUpgradeHp.gameObject, "");

            // bottom: carousel, buy, start, hard mode
            ss.m_btnPrevShip = Btn("m_btnPrevShip", bottom, ss.OnBtnPreShip);
            ss.m_btnNextShip = Btn("m_btnNextShip", bottom, ss.OnBtnNextShip);
            ss.m_btnBuy = Btn("m_btnBuy", bottom, ss.OnBtnBuyShip);
            ss.m_txtBuyBtn = Txt("m_txtBuyBtn", ss.m_btnBuy.gameObject, "");
            ss.m_btnStart = Btn("m_btnStart", bottom, ss.OnBtnStart);
            Label(eStringIndex.Start, ss.m_btnStart.gameObject);
            lobby.m_tglChallenge = Tgl("m_tglChallenge", bottom, false, on => lobby.OnTglChallenge());
            lobby.m_txtChallenge = Label(eStringIndex.HardMode, lobby.m_tglChallenge.gameObject);
            lobby.m_txtChallenge.gameObject.name = "m_txtChallenge";

            // options popup
            GameObject po = UiGo("PopupOptions", canvas);
            options = po.AddComponent<PopupOptions>();
            options.m_tglBgm = Tgl("m_tglBgm", po, true, on => options.OnTglBgm());
            Label(eStringIndex.Music, options.m_tglBgm.gameObject);
            options.m_tglSoundFx = Tgl("m_tglSoundFx", po, true, on => options.OnTglSoundFX());
            Label(eStringIndex.Sound, options.m_tglSoundFx.gameObject);
            options.m_tglVibration = Tgl("m_tglVibration", po, true, on => options.OnTglVibration());
            Label(eStringIndex.Vibration, options.m_tglVibration.gameObject);
            options.m_tglFps = Tgl("m_tglFps", po, true, on => options.OnTglFPS());
            Label(eStringIndex.Fps, options.m_tglFps.gameObject);
            options.m_tglTutorial = Tgl("m_tglTutorial", po, true, on => options.OnTglTutorial());
            Label(eStringIndex.Tutorial, options.m_tglTutorial.gameObject);

            // The two language toggles act as a group: the one turned on switches the language.
            Label(eStringIndex.Language, po);
            bool korean = LangManager.Manager != null && LangManager.GetGameNationCode() == eLANGCODE.KO;
            Toggle tglKorean = null, tglEnglish = null;
            tglKorean = Tgl("OnTglKorean", po, korean, on => { if (on) { tglEnglish.isOn = false; options.OnTglKorean(); } else if (!tglEnglish.isOn) tglKorean.isOn = true; });
            Txt("txtKorean", tglKorean.gameObject, "한국어");
            tglEnglish = Tgl("OnTglEnglish", po, !korean, on => { if (on) { tglKorean.isOn = false; options.OnTglEnglish(); } else if (!tglKorean.isOn) tglEnglish.isOn = true; });
            Txt("txtEnglish", tglEnglish.gameObject, "English");

            Label(eStringIndex.AppVersion, po);
            options.m_txtAppVersion = Txt("m_txtAppVersion", po, "");
            Label(eStringIndex.DataVersion, po);
            options.m_txtDataVersion = Txt("m_txtDataVersion", po, "");
            Label(eStringIndex.Close, Btn("OnBtnClose", po, options.OnBtnClose).gameObject);

            // message popup
            GameObject pc = UiGo("PopupCommon", canvas);
            PopupCommon common = pc.AddComponent<PopupCommon>();
            common.m_txtMsg = Txt("m_txtMsg", pc, "");
            common.m_btnYes = Btn("m_btnYes", pc, common.OnBtnYes);
            Label(eStringIndex.Yes, common.m_btnYes.gameObject);
            common.m_btnNo = Btn("m_btnNo", pc, common.OnBtnNo);
            Label(eStringIndex.No, common.m_btnNo.gameObject);
            common.m_btnVerify = Btn("m_btnVerify", pc, common.OnBtnYes);
            Label(eStringIndex.Ok, common.m_btnVerify.gameObject);

            UiGo("PopupStore", canvas).AddComponent<PopupStore>();
        }

        // A panel that slides in at the start and out when the game starts.
        static GameObject MoveUI(string name, GameObject parent, Vector2 posOut)
        {
            GameObject go = UiGo(name, parent);
            go.AddComponent<csMoveUI>().m_posOut = posOut;
            return go;
        }
    }
}
