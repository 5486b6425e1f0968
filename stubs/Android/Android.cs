// Stand-in for the Android device's API (Mono.Android and AndroidX), which cannot run here: the
// types and members that this app calls, under their Android names. What the device does for them
// is in Phone.cs.
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Device;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
        }
    }
}

namespace Android.App
{
    public class Activity : Context
    {
        public Intent? Intent { get; set; }
        protected internal virtual void OnCreate(Android.OS.Bundle savedInstanceState) { }
        protected internal virtual void OnStart() { }
        protected internal virtual void OnNewIntent(Intent intent) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string? Name { get; set; }
        public string? Theme { get; set; }
        public bool MainLauncher { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute(string[] actions) : Attribute
    {
        public string[] Actions { get; } = actions;
        public string? DataScheme { get; set; }
        public string[]? Categories { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute { }
}

namespace Android.Content
{
    public class Context : Java.Lang.Object { }

    public class Intent(string action, Android.Net.Uri? data = null) : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryDefault = "android.intent.category.DEFAULT";

        public string Action { get; } = action;
        public Android.Net.Uri? Data { get; } = data;
    }
}

namespace Android.Content.PM
{
    public enum LaunchMode { SingleInstance = 3 }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80, ScreenLayout = 0x100, UiMode = 0x200, ScreenSize = 0x400,
        SmallestScreenSize = 0x800, Density = 0x1000
    }

    public enum Permission { Denied = -1, Granted = 0 }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0 }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object { }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly System.Uri? uri;
        Uri(System.Uri? uri) => this.uri = uri;

        /// <summary>
        /// Unlike Android, whose Uri.Parse keeps any string, a string that is not an absolute URI
        /// gives a Uri here whose Scheme and Query are null and whose ToString is empty.
        /// </summary>
        public static Uri Parse(string uriString) =>
            new(System.Uri.TryCreate(uriString, UriKind.Absolute, out var uri) ? uri : null);

        /// <summary>The decoded query without its "?", or null when there is none.</summary>
        public string? Query => uri?.Query.Length > 1 ? System.Uri.UnescapeDataString(uri.Query[1..]) : null;
        public string? Scheme => uri?.Scheme;
        public override string ToString() => uri?.OriginalString ?? "";
    }
}

namespace Android.Graphics
{
    public class Bitmap : Java.Lang.Object { }
}

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public View(Context context) { }

        public event EventHandler<TouchEventArgs>? Touch;

        /// <summary>
        /// Raises Touch with Handled set to true and returns true whatever the handlers do, whereas
        /// Android returns whether the event was consumed.
        /// </summary>
        public bool DispatchTouchEvent(MotionEvent e)
        {
            Touch?.Invoke(this, new TouchEventArgs(true, e));
            return true;
        }

        public class TouchEventArgs(bool handled, MotionEvent e) : EventArgs
        {
            public bool Handled { get; } = handled;
            public MotionEvent Event { get; } = e;
        }
    }

    public class MotionEvent(MotionEventActions action) : Java.Lang.Object
    {
        public MotionEventActions Action { get; } = action;
    }

    public enum MotionEventActions { Down = 0, Up = 1 }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        /// <summary>
        /// Answers from Phone.Granted, not from the permissions that the app's package actually
        /// holds.
        /// </summary>
        public static Permission CheckSelfPermission(Context context, string permission) =>
            Phone.Granted.Contains(permission) ? Permission.Granted : Permission.Denied;
    }
}

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode) =>
            Phone.RequestPermissions(activity, permissions, requestCode);
    }
}

namespace Java.Lang
{
    public class Object
    {
        readonly string? value;
        public Object() { }
        internal Object(string value) => this.value = value;
        public override string? ToString() => value ?? base.ToString();
    }
}

namespace Java.Interop
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ExportAttribute(string name) : Attribute
    {
        public string Name { get; } = name;
    }
}

namespace _Microsoft.Android.Resource.Designer
{
    public class Resource { }
}
