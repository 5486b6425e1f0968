// The device's part of the Android stand-in: what Android and its user do for the app. It starts
// the app as Android does, asks for permissions, delivers links, passes taps and the website's
// doings on, and opens or reads aloud what the app hands it, printing a line for each.
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Webkit;
using Microsoft.Maui.Accessibility;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Dispatching;
using WebView = Android.Webkit.WebView;

namespace Android.Device
{
    public static class Phone
    {
        public static readonly List<string> Log = new();
        public static readonly HashSet<string> Granted = new();

        /// <summary>What the website's page returns to each script, as JSON.</summary>
        public static readonly Dictionary<string, string> Answers = new();

        static Action<bool>? permissionPrompt;

        public static Activity Activity { get; private set; } = null!;
        public static Page Page => Microsoft.Maui.Controls.Application.Current!.Windows[0].Page!;
        public static WebView WebView => Page.GetVisualTreeDescendants().OfType<IView>()
            .Select(v => v.Handler?.PlatformView).OfType<WebView>().First();

        public static void Print(string line)
        {
            Log.Add(line);
            Console.WriteLine(line);
        }

        /// <summary>
        /// Starts the app's process and its activity, with a link (ACTION_VIEW) or from the launcher.
        /// Permissions that the user granted stay granted, as on a phone.
        /// </summary>
        public static void Start<TApplication, TActivity>(string? link = null)
            where TApplication : Microsoft.Maui.MauiApplication where TActivity : Activity, new()
        {
            Log.Clear();
            Answers.Clear();
            permissionPrompt = null;
            var application = (TApplication)Activator.CreateInstance(typeof(TApplication), IntPtr.Zero, JniHandleOwnership.DoNotTransfer)!;
            application.OnCreate();
            Activity = new TActivity { Intent = (link == null ? null : LinkIntent(typeof(TActivity), link)) ?? new Intent(Intent.ActionMain) };
            Activity.OnCreate(null!);
            Activity.OnStart();
        }

        /// <summary>A link opened while the app runs.</summary>
        public static void Open(string link)
        {
            if (LinkIntent(Activity.GetType(), link) is { } intent)
                Activity.OnNewIntent(intent);
        }

        // Android hands a link to the activity only when one of its intent filters names its scheme.
        static Intent? LinkIntent(Type activity, string link)
        {
            var uri = Android.Net.Uri.Parse(link);
            if (activity.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(Intent.ActionView) && f.DataScheme == uri.Scheme))
                return new Intent(Intent.ActionView, uri);
            Print($"link: {link} is not for this app");
            return null;
        }

        /// <summary>The page follows a link: the web view loads it unless its client takes it over.</summary>
        public static void Go(string url)
        {
            var view = WebView;
            if (view.Client?.ShouldOverrideUrlLoading(view, url) != true)
                view.LoadUrl(url);
        }

        /// <summary>The page at origin asks for the device's location.</summary>
        public static void Location(string origin) =>
            WebView.ChromeClient?.OnGeolocationPermissionsShowPrompt(origin, new LocationCallback());

        /// <summary>The page calls the method that the app exported under that name on the object it added.</summary>
        public static void CallApp(string name, string method, string data)
        {
            Print($"web view: the page calls {name}.{method}({data})");
            var target = WebView.Interfaces[name];
            target.GetType().GetMethods()
                .Single(m => m.IsDefined(typeof(JavascriptInterfaceAttribute)) && m.GetCustomAttribute<Java.Interop.ExportAttribute>()?.Name == method)
                .Invoke(target, [data]);
        }

        /// <summary>The user taps the visible label that reads text; the nearest tap recognizer above it fires.</summary>
        public static void Tap(string text)
        {
            Element element = Page.GetVisualTreeDescendants().OfType<Label>().First(l => l.Text == text && l.IsVisible);
            TapGestureRecognizer? recognizer;
            while ((recognizer = (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault()) == null)
                element = element.Parent;
            Internal(typeof(TapGestureRecognizer), "SendTapped", recognizer, element, null);
        }

        /// <summary>The user answers the open permission prompt.</summary>
        public static void AnswerPermissions(bool grant) => permissionPrompt?.Invoke(grant);

        // Permissions that the manifest does not declare are refused at once; the user is asked for the rest.
        internal static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            var android = XNamespace.Get("http://schemas.android.com/apk/res/android");
            var declared = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml"))
                .Descendants("uses-permission").Select(e => (string?)e.Attribute(android + "name")).ToList();
            var asked = permissions.Where(declared.Contains).ToArray();
            foreach (var permission in permissions.Except(asked))
                Print($"permissions: {permission} is not in the manifest, refused");
            void Answer(bool grant)
            {
                permissionPrompt = null;
                if (grant)
                    Granted.UnionWith(asked);
                activity.OnRequestPermissionsResult(requestCode, permissions,
                    permissions.Select(p => Granted.Contains(p) ? Permission.Granted : Permission.Denied).ToArray());
            }
            if (asked.Length == 0)
            {
                Answer(false);
                return;
            }
            Print($"permissions: asking the user for {string.Join(", ", asked)}");
            permissionPrompt = Answer;
        }

        // MAUI keeps the setters of its device services internal.
        internal static void SetDeviceServices()
        {
            Internal(typeof(Launcher), "SetDefault", null, new DeviceLauncher());
            Internal(typeof(SemanticScreenReader), "SetDefault", null, new ScreenReader());
        }

        static void Internal(Type type, string method, object? target, params object?[] args) =>
            type.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance)!.Invoke(target, args);

        class DeviceLauncher : ILauncher
        {
            public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);
            public Task<bool> TryOpenAsync(Uri uri) => OpenAsync(uri);

            public Task<bool> OpenAsync(Uri uri)
            {
                Print($"launcher: open {uri.OriginalString}");
                return Task.FromResult(true);
            }

            public Task<bool> OpenAsync(OpenFileRequest request)
            {
                Print($"launcher: open file {request.File!.FileName}, {new FileInfo(request.File.FullPath).Length} bytes");
                return Task.FromResult(true);
            }
        }

        class ScreenReader : ISemanticScreenReader
        {
            public void Announce(string text) => Print($"screen reader: {text}");
        }

        class LocationCallback : GeolocationPermissions.ICallback
        {
            public void Invoke(string origin, bool allow, bool retain) =>
                Print($"location: {origin} {(allow ? "allowed" : "refused")}");
        }

        /// <summary>Runs all work at once, on the calling thread.</summary>
        internal class Dispatcher : IDispatcherProvider, IDispatcher
        {
            public bool IsDispatchRequired => false;
            public IDispatcher GetForCurrentThread() => this;
            public IDispatcherTimer CreateTimer() => throw new NotSupportedException();

            public bool Dispatch(Action action)
            {
                action();
                return true;
            }

            public bool DispatchDelayed(TimeSpan delay, Action action) => Dispatch(action);
        }
    }
}
