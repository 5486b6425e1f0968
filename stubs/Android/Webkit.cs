// Stand-in for Android's web view (Android.Webkit), which cannot run here. The booking website is
// played by the device (Phone.cs): it answers scripts and asks for the location as it is told.
using Android.Content;
using Android.Device;
using Android.Graphics;

namespace Android.Webkit
{
    public class WebView(Context context) : Android.Views.View(context)
    {
        internal WebViewClient? Client;
        internal WebChromeClient? ChromeClient;
        internal readonly Dictionary<string, Java.Lang.Object> Interfaces = new();

        public WebSettings Settings { get; } = new();
        public string? Url { get; private set; }

        /// <summary>The page's title; these pages set none, so it is the URL, as on Android.</summary>
        public string? Title => Url;

        public void SetWebViewClient(WebViewClient client) => Client = client;
        public void SetWebChromeClient(WebChromeClient client) => ChromeClient = client;
        public void AddJavascriptInterface(Java.Lang.Object obj, string name) => Interfaces[name] = obj;

        /// <summary>
        /// Calls OnPageStarted, with a null favicon, and then OnPageFinished before returning,
        /// whereas Android loads the page asynchronously.
        /// </summary>
        public void LoadUrl(string url)
        {
            Phone.Print($"web view: load {url}");
            Url = url;
            Client?.OnPageStarted(this, url, null!);
            Client?.OnPageFinished(this, url);
        }

        /// <summary>
        /// Runs no script: the callback gets the text stored in Phone.Answers for this exact
        /// script, or "null", before this method returns, whereas Android calls back later on the
        /// UI thread.
        /// </summary>
        public void EvaluateJavascript(string script, IValueCallback? resultCallback)
        {
            Phone.Print($"web view: evaluate {script}");
            resultCallback?.OnReceiveValue(new Java.Lang.Object(Phone.Answers.GetValueOrDefault(script, "null")));
        }
    }

    public class WebSettings
    {
        public bool JavaScriptEnabled { get; set; }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }
        public virtual void OnPageFinished(WebView view, string url) { }
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public virtual void OnGeolocationPermissionsShowPrompt(string origin, GeolocationPermissions.ICallback callback) { }
        public virtual bool OnJsPrompt(WebView view, string url, string message, string defaultValue, JsPromptResult result) => false;
        public virtual bool OnJsAlert(WebView view, string url, string message, JsResult result) => false;
    }

    public class GeolocationPermissions
    {
        public interface ICallback
        {
            void Invoke(string origin, bool allow, bool retain);
        }
    }

    public class JsResult : Java.Lang.Object { }

    public class JsPromptResult : JsResult { }

    public interface IValueCallback
    {
        void OnReceiveValue(Java.Lang.Object value);
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class JavascriptInterfaceAttribute : Attribute { }
}
