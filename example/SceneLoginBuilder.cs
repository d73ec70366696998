// The example host (it plays the part of the Unity editor's scenes and player loop): SceneLogin,
// the title screen that starts the services, shows an ad and then the Start button.
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        static void BuildLogin()
        {
            MainCamera();
            SceneLogin login = Go("SceneLogin", null).AddComponent<SceneLogin>();
            CardboardRig();
            Sounds();
            Background();

            GameObject canvas = UiGo("Canvas", null);

            GameObject layer = UiGo("csBgLayer", canvas);
            csBgLayer bgLayer = layer.AddComponent<csBgLayer>();
            bgLayer.m_rtNebula_1 = Img("m_rtNebula_1", layer).rectTransform;
            bgLayer.m_rtNebula_1.sizeDelta = new Vector2(400f, 400f);
            bgLayer.m_rtNebula_2 = Img("m_rtNebula_2", layer).rectTransform;
            bgLayer.m_rtNebula_2.sizeDelta = new Vector2(400f, 400f);

            Img("csLogo", canvas).gameObject.AddComponent<csLogo>();

            GameObject loading = Img("m_loading", canvas).gameObject;
            loading.AddComponent<Loading>();
            Set(login, "m_loading", loading);

            GameObject panel = UiGo("PanelLogin", canvas);
            PanelLogin panelLogin = panel.AddComponent<PanelLogin>();
            panelLogin.m_imgMsg = Img("m_imgMsg", panel);
            panelLogin.m_txtMsg = Txt("m_txtMsg", panelLogin.m_imgMsg.gameObject, "");
            panelLogin.m_btnConnect = Btn("m_btnConnect", panel, login.OnBtnGooglePlayLogin);
            Txt("txtConnect", panelLogin.m_btnConnect.gameObject, "Google Play");
            panelLogin.m_btnStartGame = Btn("m_btnStartGame", panel, login.OnBtnStartGame);
            Txt("txtStart", panelLogin.m_btnStartGame.gameObject, "START").gameObject.AddComponent<csTextFlicker>();
        }
    }
}
