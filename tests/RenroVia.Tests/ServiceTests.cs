/*
 * Checks that CookieService.Create maps a semicolon-separated cookie string onto its known
 * properties, and that AppConfiguration builds its culture code and booking addresses from
 * CultureInfo.CurrentCulture.
 */
using System.Globalization;
using RenroVia.Common.Services;
using RenroVia.Ixlevia.Resources.Configuration;

// MAUI keeps static state (Application.Current, DependencyService): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RenroVia.Tests;

public class ServiceTests
{
    [Fact]
    public async Task CreateParsesTheKnownCookiesAndKeepsTheFirstOfARepeatedKey()
    {
        var cookies = await new CookieService().Create(
            "contactPhone=0701; contactName=Anna; contactEmail=a@b.se; LoginCookie=YWJjZA==; LocId=7; " +
            "GdprCookieConsent=yes; CustomTheme; Culture=sv-SE; unknown=1; contactName=Bo");

        // A key with no '=' must read as an empty string, the unknown key is ignored, and the
        // later contactName=Bo must not replace Anna.
        Assert.Equal(["0701", "Anna", "a@b.se", "YWJjZA==", "7", "yes", "", "sv-SE"],
            [cookies.ContactPhone, cookies.ContactName, cookies.ContactEmail, cookies.LoginCookie, cookies.LocId,
             cookies.GdprCookieConsent, cookies.CustomTheme, cookies.Culture]);
    }

    [Fact]
    public void AddressesCarryTheCultureAndAnyEnglishCultureIsEnUs()
    {
        // Saved so the finally block can restore it, because the current culture is shared by any
        // later test.
        var culture = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo("en-GB");
            Assert.Equal("en-US", AppConfiguration.GetCultureInfo());
            CultureInfo.CurrentCulture = new CultureInfo("sv-SE");
            // With sv-SE current, both addresses end in LocCode=sv-SE.
            Assert.Equal("https://book.ridereserve.example/?taxiCompanyKey=YOUR-TAXI-COMPANY-KEY&mode=XANDROID&LocCode=sv-SE", AppConfiguration.GetUrl());
            Assert.Equal("https://utv.book.ridereserve.example/?mode=XANDROID&LocCode=sv-SE", AppConfiguration.GetTestUrl());
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }
}
