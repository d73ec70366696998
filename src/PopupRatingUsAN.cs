using UnityEngine;

public class PopupRatingUsAN
{
    public static void ShowPopup ()
    {
        SceneGame.inst().SetState(eSceneState.AskContinue);

#if UNITY_ANDROID
        AndroidRateUsPopUp m_andRate = AndroidRateUsPopUp.Create("Rate Us", "If you like this game, rate us on Google Play!", "market://details?id=com.example.arcadegame");

        m_andRate.ActionComplete += onRatePopUpClose;
#endif
    }
    
#if UNITY_ANDROID
    static void onRatePopUpClose (AndroidDialogResult result ) 
    {
        
        bool bRated = false;
        switch(result) {
            case AndroidDialogResult.RATED: 
                bRated = true;
                break;
            case AndroidDialogResult.REMIND: 
                break;
            case AndroidDialogResult.DECLINED: 
                break;
        } 
        
        Player.inst().OnContinue(bRated);
    }
#endif
}
