// Stand-in for the Android native plugin (system utilities): the locale from the machine's culture; every package check finds the package not installed.
using System;
using System.Globalization;

public class AN_Locale
{
    public string CountryCode;
    public string DisplayCountry;
    public string LanguageCode;
    public string DisplayLanguage;
}

public class AN_PackageCheckResult
{
    public readonly bool IsSucceeded;

    public AN_PackageCheckResult(string packageName, bool isSucceeded)
    {
        IsSucceeded = isSucceeded;
    }

    public bool IsFailed
    {
        get { return !IsSucceeded; }
    }
}

public class AndroidNativeUtility : SA_Singleton<AndroidNativeUtility>
{
    public static event Action<AN_Locale> LocaleInfoLoaded;
    public static event Action<AN_PackageCheckResult> OnPackageCheckResult;

    public void LoadLocaleInfo()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        RegionInfo region = Region();
        AN_Locale locale = new AN_Locale();
        locale.CountryCode = region.TwoLetterISORegionName;
        locale.DisplayCountry = region.DisplayName;
        locale.LanguageCode = culture.TwoLetterISOLanguageName;
        locale.DisplayLanguage = (culture.IsNeutralCulture ? culture : culture.Parent).DisplayName;
        if (LocaleInfoLoaded != null)
            LocaleInfoLoaded(locale);
    }

    public void CheckIsPackageInstalled(string packageName)
    {
        // The answer is raised before CheckIsPackageInstalled returns; the plugin answers only
        // after asking the device.
        if (OnPackageCheckResult != null)
            OnPackageCheckResult(new AN_PackageCheckResult(packageName, false));
    }

    // The current culture's region (RegionInfo.CurrentRegion does not follow culture changes).
    internal static RegionInfo Region()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        if (culture.Name.Length == 0 || culture.IsNeutralCulture)
            return RegionInfo.CurrentRegion;
        return new RegionInfo(culture.Name);
    }
}

public class PackageAppInfo
{
}

public class AndroidAppInfoLoader : SA_Singleton<AndroidAppInfoLoader>
{
    public static event Action<PackageAppInfo> ActionPacakgeInfoLoaded;

    public void LoadPackageInfo()
    {
        if (ActionPacakgeInfoLoaded != null)
            ActionPacakgeInfoLoaded(new PackageAppInfo());
    }
}
