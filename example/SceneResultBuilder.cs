// The example host (it plays the part of the Unity editor's scenes and player loop): SceneResult,
// the run's numbers and the Play again / Close buttons.
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        static void BuildResult()
        {
            MainCamera();
            SceneResult result = Go("SceneResult", null).AddComponent<SceneResult>();
            CardboardRig();
            Sounds();
            Background();

            GameObject canvas = UiGo("Canvas", null);

            result.m_panelNormal = UiGo("m_panelNormal", canvas);
            Label(eStringIndex.BestScore, result.m_panelNormal);
            result.m_txtBestScore = Txt("m_txtBestScore", result.m_panelNormal, "");
            Label(eStringIndex.Score, result.m_panelNormal);
            result.m_txtScore = Txt("m_txtScore", result.m_panelNormal, "");
            Label(eStringIndex.TotalPoints, result.m_panelNormal);
            result.m_txtTotalPoints = Txt("m_txtTotalPoints", result.m_panelNormal, "");
            Label(eStringIndex.Points, result.m_panelNormal);
            result.m_txtPoint = Txt("m_txtPoint", result.m_panelNormal, "");

            result.m_panelChallenge = UiGo("m_panelChallenge", canvas);
            result.m_txtChallengeScoreName = Txt("m_txtChallengeScoreName", result.m_panelChallenge, "");
            result.m_txtChallengeScore = Txt("m_txtChallengeScore", result.m_panelChallenge, "");
            result.m_txtChallengeMeteorKillName = Txt("m_txtChallengeMeteorKillName", result.m_panelChallenge, "");
            result.m_txtChallengeMeteorKill = Txt("m_txtChallengeMeteorKill", result.m_panelChallenge, "");

            result.m_panelButtons = UiGo("m_panelButtons", canvas);
            Label(eStringIndex.PlayAgain, Btn("OnBtnPlay", result.m_panelButtons, result.OnBtnPlay).gameObject);
            Label(eStringIndex.Close, Btn("OnBtnCloseScene", result.m_panelButtons, result.OnBtnCloseScene).gameObject);
        }
    }
}
