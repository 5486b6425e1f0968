/*
 * Builds the app's single page. It registers cookie and file services, then builds a
 * TaxiAppSettings from AppConfiguration's colors, culture and booking URL. It creates a
 * RenroVia.Common.MainPage from those settings and registers that page so that other code can get
 * it through DependencyService.
 */
using RenroVia.Common.Custom;
using RenroVia.Common;
using Microsoft.Maui.Graphics;
using RenroVia.Common.Interfaces;
using RenroVia.Common.Services;
using RenroVia.Ixlevia.Resources.Configuration;

namespace RenroVia.Ixlevia;

public partial class App : Application
{
    public App()
    {
        InitializeComponent();
        DependencyService.RegisterSingleton<ICookieService>(new CookieService());
        DependencyService.RegisterSingleton<IFileService>(new FileService());
        var taxiAppSettings = new TaxiAppSettings() { BackgroundColor = AppConfiguration.GetBackgroundColor(), StatusBarColor= AppConfiguration.GetStatusBarColor(), TextColor= AppConfiguration.GetTextColor(),LightContent = AppConfiguration.GetLightContent(),Culture = AppConfiguration.GetCultureInfo(),WebSite = AppConfiguration.GetUrl() ,SelectedColor= AppConfiguration.GetSelectedColor() };
        MainPage = new RenroVia.Common.MainPage(taxiAppSettings); 
        // The page is registered after MainPage is assigned, so MainActivity's
        // DependencyService.Get calls return this same instance when they refresh it or send it to
        // checkout.
        DependencyService.RegisterSingleton((RenroVia.Common.MainPage)MainPage);
        
    }
    protected override void OnStart()
    {
    }

    protected override void OnSleep()
    {

    }

    protected override void OnResume()
    {

    }

}
