/*
 * Options popup that shows the stored settings on its toggles when opened and writes each toggle
 * change straight back to storage. The panel registers itself as the static instance and hides in
 * Awake, so ShowPage is how it opens: it registers with the back-key manager and then activates,
 * and closing does the reverse, deactivating and then restoring. BGM, sound effects, vibration and
 * FPS are kept as 1 or 0 in the global options and saved on every change. The tutorial flag lives
 * on the player data and is saved there, and the language toggles switch the language code and
 * refresh the ship selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupOptions : MonoBehaviour
{
    public Text m_txtAppVersion;
    public Text m_txtDataVersion;
    public Toggle m_tglBgm;
    public Toggle m_tglSoundFx;
    public Toggle m_tglVibration;
    public Toggle m_tglFps;
    public Toggle m_tglTutorial;

    private RectTransform m_rt;

    [SerializeField]
    Vector2 m_showPos = new Vector2(0, 0);

    ByteBuffer m_bb = new ByteBuffer(32);

    private static PopupOptions _inst = null;

    public static PopupOptions inst()
    {
        return _inst;
    }

    void OnDestroy()
    {
        _inst = null;
    }

    void Awake()
    {
        // Set before the object is deactivated below, so inst() still finds the popup while it is
        // hidden.
        _inst = this;
        m_rt = this.GetComponent<RectTransform>();
        m_rt.anchoredPosition = m_showPos;
        this.gameObject.SetActive(false);
    }

    void OnEscFunc()
    {
        OnBtnClose();
    }

    void ActivePage()
    {
        BackKeyScript.GetManager().SetBack(this.gameObject, false);
        gameObject.SetActive(true);
        Options o = csSingleton<GlobalData>.inst().m_options;
        // Any stored value other than 1 shows as off.
        m_tglBgm.isOn = (o.bgm == 1);
        m_tglSoundFx.isOn = (o.soundFx == 1);
        m_tglVibration.isOn = (o.vibration == 1);
        m_tglFps.isOn = (o.fps == 1);
        // Any positive tutorial value counts as on.
        m_tglTutorial.isOn = (PlayerData.inst().m_tutorialShow > 0);

        m_txtAppVersion.text = GameDefine.GetAppVersionString();
        m_txtDataVersion.text = PlayerData.inst().GetDataVersionString();
    }
    void InactivePage()
    {
        gameObject.SetActive(false);
        BackKeyScript.GetManager().Restore(this.gameObject);
    }

    public void ShowPage()
    {
        ActivePage();
    }

    public void OnBtnClose()
    {
        InactivePage();
    }

    public void OnTglBgm()
    {
        csSingleton<GlobalData>.inst().m_options.bgm = m_tglBgm.isOn ? 1 : 0;
        csSingleton<GlobalData>.inst().SaveOptions();
        // Unlike the other toggles, BGM also takes effect at once through the sound object.
        SoundObj.inst().BgmOnOff(m_tglBgm.isOn);
    }

    public void OnTglSoundFX()
    {
        csSingleton<GlobalData>.inst().m_options.soundFx = m_tglSoundFx.isOn ? 1 : 0;
        csSingleton<GlobalData>.inst().SaveOptions();
    }

    public void OnTglVibration()
    {
        csSingleton<GlobalData>.inst().m_options.vibration = m_tglVibration.isOn ? 1 : 0;
        csSingleton<GlobalData>.inst().SaveOptions();
    }

    public void OnTglFPS()
    {
        csSingleton<GlobalData>.inst().m_options.fps = m_tglFps.isOn ? 1 : 0;
        csSingleton<GlobalData>.inst().SaveOptions();
    }
    public void OnTglTutorial()
    {
        PlayerData.inst().m_tutorialShow = m_tglTutorial.isOn ? 1 : 0;
        PlayerData.inst().SaveData();
    }
    public void OnTglKorean()
    {
        LangManager.Manager.ChangeNationCode(eLANGCODE.KO);
        ShipSelect.inst().UpdateData();
    }
    public void OnTglEnglish()
    {
        LangManager.Manager.ChangeNationCode(eLANGCODE.EN);
        ShipSelect.inst().UpdateData();
    }
}
