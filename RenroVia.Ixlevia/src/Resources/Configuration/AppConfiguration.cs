/*
 * Holds fixed branding colors and builds the booking URL that App passes to MainPage through
 * TaxiAppSettings. GetTestUrl builds a similar URL on another host without the company key.
 */
using System.Globalization;
using RenroVia.Common.Custom;

namespace RenroVia.Ixlevia.Resources.Configuration;
public static class AppConfiguration
{
    private const string TaxiCompanyKey = "YOUR-TAXI-COMPANY-KEY";
    private const string BackgroundColor = "#0c0a09";
    private const string StatusBarColor = "#0c0a09";
    private const string TextColor = "#FFFFFF";
    private const string SelectedColor = "#ff8621";
    private const bool LightContent = true;

    public static string GetTestUrl()
    {
        return $"https://utv.book.ridereserve.example/?mode=XANDROID&LocCode=" + GetCultureInfo();
    }
    public static string GetUrl()
    {
        // The locale from GetCultureInfo is appended last, so with a current culture of en-GB the
        // URL ends in LocCode=en-US.
        return $"https://book.ridereserve.example/?taxiCompanyKey={TaxiCompanyKey}&mode=XANDROID&LocCode=" + GetCultureInfo();
    }

    public static string GetCultureInfo()
    {
        var culture = CultureInfo.CurrentCulture.Name;
        // Any English region becomes en-US, while other cultures pass through unchanged, so sv-SE
        // stays sv-SE.
        if (culture.StartsWith("en-"))
        {
            return "en-US";
        }

        return culture;
    }
    public static string GetBackgroundColor()
    {
        return BackgroundColor;
    }
    public static string GetStatusBarColor()
    {
        return StatusBarColor;
    }
    public static string GetTextColor()
    {
        return TextColor;
    }
    public static string GetSelectedColor()
    {
        return SelectedColor;
    }

    public static bool GetLightContent()
    {
        return LightContent;
    }
}
