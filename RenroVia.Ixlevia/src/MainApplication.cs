/*
 * The Android application entry point, which hands MAUI startup to MauiProgram.CreateMauiApp. The
 * handle constructor lets the Android runtime create the managed object.
 */
using Android.App;
using Android.Runtime;

namespace RenroVia.Ixlevia;

[Application]
public class MainApplication : MauiApplication
{
    public MainApplication(IntPtr handle, JniHandleOwnership ownership)
        : base(handle, ownership)
    {
    }

    protected override MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
}
