/*
 * Holds the localized string table and the current language code. Init finds or creates one
 * LangManager and runs Startup. Startup restores the code from the PlayerPrefs key "lang", loads
 * the matching "lang/str" text asset line by line into stringList, and requests device locale
 * info. GetString indexes that list by line number. ChangeNationCode saves the new code, reloads
 * the table and calls every registered label method through SendMessage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Random = UnityEngine.Random;

public class LangManager : MonoBehaviour
{
    /// <summary>
    /// Set by Init. The static getters dereference it, so Init must run before any of them.
    /// </summary>
    public static LangManager Manager = null;

    /// <summary>
    /// This KO initial value is replaced in Startup by the saved code, or by EN when nothing is
    /// saved.
    /// </summary>
    [HideInInspector]
    private eLANGCODE _NationCode = eLANGCODE.KO;       // Korean as Default

	public eLANGCODE NationCode {
		get { return _NationCode; }
		set { _NationCode = value; }
	}
    

    #region low-level system related
    private bool        bStartup = false;
    #endregion


	#region read-only properties
    public AN_Locale ANLocale { get { return m_locale; } }
    #endregion


    #region private member variables
    private AN_Locale m_locale;                         // ref. APIs/System/AndroidNativeUtility.cs
    #endregion


    public static void Init() {
        if (Manager == null)
        {
            // Reuses a LangManager already in the scene before creating a new GameObject for one.
            Manager = FindObjectOfType (typeof(LangManager)) as LangManager;
            if (Manager == null)
            {
                GameObject go = new GameObject ("LangManager");
                Manager = go.AddComponent (typeof(LangManager)) as LangManager;
            }
            Manager.Startup();
        }
        else
        {
            // When the manager already exists, Init only drops every registered label callback, so
            // callers register again afterwards.
            Manager.m_listLabel.Clear();         // keep the old one
        }
    }


    // [NOTE] 이 스트링들을 Lang_....txt 에 넣어서, 현지화 번역을 한다.
    List<string> stringList = new List<string>();

    //load from text
    public static string GetString(int index) {
        // The index is the zero-based line in the loaded file, so eStringIndex values must follow
        // the file's line order. An index out of range throws ArgumentOutOfRangeException.
        return Manager.stringList[index];
    }

    public static string GetString(eStringIndex eindex) {
        return Manager.stringList[(int)eindex];
    }

    public static eLANGCODE GetGameNationCode() {
		return Manager.NationCode;
    }


    public void ChangeNationCode(eLANGCODE newcode) {
		// Choosing the current code does nothing: nothing is saved, reloaded or sent.
		if (newcode != NationCode) {
			NationCode = newcode;
            PlayerPrefs.SetInt("lang", (int)NationCode);
            loadString(); //lang text string load
            
            // Change Text Object again.
            RunLangChangeEvent();
        }
    }
    
	/// <summary>
	/// Only six system languages are mapped here; this method never returns TW, RU, TR, DE or ID.
	/// </summary>
	public static eLANGCODE GetSystemNationCode() {
		switch(Application.systemLanguage)
		{
			case SystemLanguage.Korean:
				return eLANGCODE.KO;
			case SystemLanguage.English:
				return eLANGCODE.EN;
			case SystemLanguage.Japanese:
				return eLANGCODE.JP;
			case SystemLanguage.Chinese:
				return eLANGCODE.CN;
			case SystemLanguage.French:
				return eLANGCODE.FR;
			case SystemLanguage.Spanish:
				return eLANGCODE.SP;
		}

		// 다른 국가는 English로
		return eLANGCODE.EN;
	}


    #region [0] GlobelLabel Object Auto Change.
    /// <summary>
    /// One registration: the component that receives the message and the name of the method to call
    /// on it after a language change.
    /// </summary>
    public class GlobalLabel {
		public MonoBehaviour mTarget;
        public string mMethod;
    }

    public List<GlobalLabel> m_listLabel = new List<GlobalLabel>();

    public void AddLangChangeEvent(MonoBehaviour target, string methodName)
    {
		m_listLabel.Add (new GlobalLabel () { mTarget = target, mMethod = methodName });    
    }
    void RunLangChangeEvent()
    {
        if (m_listLabel != null)
        {
            int count = m_listLabel.Count;
            for (int i = 0; i < count; i++)
            {
				GlobalLabel gl = m_listLabel [i];
				// Unity's default SendMessage options log an error when the target has no such
				// method.
				gl.mTarget.SendMessage (gl.mMethod);
            }
        }
    }
	#endregion


    #region [3] Low-level system related
    public void Startup()
    {
        if (bStartup)
            return;
        bStartup = true;

        DontDestroyOnLoad(this);
        // Disabled, so Unity sends no per-frame callbacks; plain C# event handlers on this object
        // still run.
        enabled = false;

		//====================
	    NationCode = (eLANGCODE)PlayerPrefs.GetInt("lang", (int)eLANGCODE.EN);
        // NationCode must be set before this call, because loadString picks its file through
        // GetNation.
        loadString();

		//=====
		AndroidNativeUtility.LocaleInfoLoaded += LocaleInfoLoaded;
        // The locale arrives later through the event, and the handler unsubscribes itself, so
        // ANLocale is null until then.
        AndroidNativeUtility.Instance.LoadLocaleInfo ();
        // [NOTE] Gets the device's language code and country code.
    }

    void LocaleInfoLoaded(AN_Locale locale) {
		AndroidNativeUtility.LocaleInfoLoaded -= LocaleInfoLoaded;
        this.m_locale = locale;
        Logger.Log("locale " +
            m_locale.CountryCode + " " + m_locale.DisplayCountry + " " + m_locale.LanguageCode + " " + m_locale.DisplayLanguage);
	}


    void loadString() 
    {
        stringList.Clear();
		// Example: JP loads "lang/str_jp". EN gets no suffix, so it tries "lang/str" and falls
		// back to "lang/str_en" if that asset is not found.
		TextAsset ta = Resources.Load(GetNation("lang/str")) as TextAsset;
        if (ta == null)
        {
            ta = Resources.Load("lang/str_en") as TextAsset;
        }

        Stream fr = new MemoryStream(ta.bytes);
        var sr = new StreamReader(fr, Encoding.UTF8);

        //load stringSet
        string strLine = "";
        // Reading stops at the first empty line, so the strings must run without gaps from the top
        // of the file; lines after a blank line are never loaded.
        while ((strLine = sr.ReadLine()) != null) 
        {
            if (strLine.Length < 1)
                break;
            stringList.Add(strLine);
        }
    }


    //=================================
    // 외부에서 Text Asset을 Load할 때, 운영체제 상의 Locale을 반영할 때 쓰는 method.
	public static string GetNation(string defaultname) {
		// Adds an underscore and a two-letter suffix for each listed code; for example, "lang/str"
		// with KO becomes "lang/str_ko". EN and any unlisted code leave the name unchanged.
		string result = defaultname;
        switch (GetGameNationCode())
        {
            case eLANGCODE.KO:
                result += "_ko";
                break;
            case eLANGCODE.JP:
                result += "_jp";
                break;
            case eLANGCODE.CN:
                result += "_cn";
                break;
            case eLANGCODE.TW:
                result += "_tw";
                break;
            case eLANGCODE.RU:
                result += "_ru";
                break;
            case eLANGCODE.SP:
                result += "_sp";
                break;
            case eLANGCODE.FR:
                result += "_fr";
                break;
            case eLANGCODE.TR:
                result += "_tr";
                break;
            case eLANGCODE.DE:
                result += "_de";
                break;
            case eLANGCODE.ID:
                result += "_id";
                break;
        }

		return result;
    }
    #endregion

}
