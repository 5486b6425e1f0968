/*
 * Builds the MauiApp that MainApplication starts. It sets App as the root, adds the Community
 * Toolkit, maps HybridWebView to HybridWebViewHandler and registers five font files under aliases.
 * The lifecycle-events hook is registered with an empty body.
 */
using RenroVia.Common;
using RenroVia.Common.Custom;
using RenroVia.Common.Platforms.Android.Renderers;
using CommunityToolkit.Maui;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.LifecycleEvents;

namespace RenroVia.Ixlevia;

public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder
            .UseMauiApp<App>()
                    .UseMauiCommunityToolkit()
                .ConfigureLifecycleEvents(events =>
                {
                })
                .ConfigureMauiHandlers(handlers =>
                {
                    // Without this mapping, a HybridWebView would have no platform handler to
                    // render it.
                    handlers.AddHandler(typeof(HybridWebView), typeof(HybridWebViewHandler));
                })
            .ConfigureFonts(fonts =>
            {
                fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
                fonts.AddFont("OpenSans-Semibold.ttf", "OpenSansSemibold");
                // XAML uses the aliases FAB, FAR and FAS as the FontFamily name to select these
                // files.
                fonts.AddFont("Brands-Regular-400.otf", "FAB");
                fonts.AddFont("Free-Regular-400.otf", "FAR");
                fonts.AddFont("Free-Solid-900.otf", "FAS");
            });
                

        return builder.Build();
    }
}
