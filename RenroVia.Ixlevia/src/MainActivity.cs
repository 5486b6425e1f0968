/*
 * The Android launcher activity hosts the MAUI app, asks for location permission on start and
 * handles deep links with the dravavia scheme. A view intent whose query contains checkoutref is
 * passed to the registered MainPage's GoToCheckout, whether it arrives at creation or later
 * through OnNewIntent. When the location request with code 0 completes, the shared MainPage
 * refreshes its browser. Because of SingleInstance launch mode, later links reach the existing
 * activity through OnNewIntent rather than starting a new one.
 */
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Microsoft.Maui.Controls;
using System;
using Android.OS;
using Microsoft.Extensions.Logging;
using Android.Net;



namespace RenroVia.Ixlevia
{
    [Activity(Name = "com.dravavia.dravavia.MainActivity", Theme = "@style/Maui.SplashTheme", MainLauncher = true, LaunchMode = LaunchMode.SingleInstance, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density)]
    [IntentFilter(new[] { Intent.ActionView }, DataScheme = "dravavia", Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable })]
    public class MainActivity : MauiAppCompatActivity
    {

        public App MainApp;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Handles a deep link that started the activity. Links that arrive while it is running
            // come through OnNewIntent instead.
            HandleIntent(Intent);
        }
        protected override async void OnStart()
        {
            base.OnStart();
            // Only fine location is checked, but both coarse and fine are requested under code 0,
            // the code that OnRequestPermissionsResult matches.
            if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.AccessFineLocation) != Permission.Granted)
            {
                ActivityCompat.RequestPermissions(this, new string[] { Manifest.Permission.AccessCoarseLocation, Manifest.Permission.AccessFineLocation }, 0);
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[]? permissions, Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            RenroVia.Common.MainPage main = DependencyService.Get<RenroVia.Common.MainPage>();  
            // The browser refreshes once the user has answered the prompt, whether or not the
            // permission was granted, because grantResults is not read.
            if (requestCode == 0)
            {
                main.RefreshBrowser();
            }
        }
        void HandleIntent(Intent intent)
        {
            if (intent is not null)
            {
                if (intent.Action == Intent.ActionView)
                {
                    var dataUri = intent.Data;
                    // The query is checked for null or empty before Contains, so links without
                    // checkoutref are ignored.
                    if(dataUri != null && !string.IsNullOrEmpty(dataUri.Query) && dataUri.Query.Contains("checkoutref") ) // Check if it has data
                    {
                        RenroVia.Common.MainPage main = DependencyService.Get<RenroVia.Common.MainPage>();
                        // For example, a query of checkoutref=5 becomes
                        // "&checkoutref=5#paymentcheckout".
                        main.GoToCheckout("&"+dataUri.Query + "#paymentcheckout");
                    }

                }
            }
        }
        // Repeats HandleIntent's checks for links delivered to the single running instance.
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);

            if (intent is not null)
            {
                if (intent.Action == Intent.ActionView)
                {
                    var dataUri = intent.Data;
                    if (dataUri != null && !string.IsNullOrEmpty(dataUri.Query) && dataUri.Query.Contains("checkoutref")) // Check if it has data
                    {
                        RenroVia.Common.MainPage main = DependencyService.Get<RenroVia.Common.MainPage>();
                        main.GoToCheckout("&"+dataUri.Query + "#paymentcheckout");
                    }

                }
            }
        }
    }
}
