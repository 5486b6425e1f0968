/*
 * Android web view plumbing. The chrome client decides geolocation prompts, and the web view
 * client routes each navigation the page makes: it either handles the URL natively (receipt
 * download, MainPage.OpenAsync, Launcher) or loads it in place. After each load it injects script,
 * calls the handler's login checks and highlights a MainPage tab. JSBridge carries calls from page
 * script back to the handler's virtual view, and PressableViewRenderer turns touch down and up
 * into pressed and released events.
 */
using global::Android.Content;
using RenroVia.Common.CustomRenderer;


using System;
using Android.Webkit;
using Android;
using Android.OS;
using Java.Interop;
using Android.Views;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Platform;
using Microsoft.Maui.ApplicationModel;
using RenroVia.Common.Interfaces;
using System.Threading.Tasks;

using RenroVia.Common.Custom;

namespace RenroVia.Common.Platforms.Android.Renderers
{
    public class CustomWebChromeClient : WebChromeClient
    {

        /// <summary>
        /// Location is granted only when the origin parses as an absolute URI whose lowercased host
        /// contains the same fragment that ShouldOverrideUrlLoading keeps in the web view. The
        /// false third argument stops the answer from being retained, so each later request is
        /// decided again.
        /// </summary>
        public override void OnGeolocationPermissionsShowPrompt(string origin, GeolocationPermissions.ICallback callback)
        {
            bool allow = Uri.TryCreate(origin, UriKind.Absolute, out Uri originUri)
                && originUri.Host.ToLower().Contains("book.dravavia");
            callback.Invoke(origin, allow, false);
        }

        public override bool OnJsPrompt(global::Android.Webkit.WebView view, string url, string message, string defaultValue, JsPromptResult result)
        {
            return base.OnJsPrompt(view, url, message, defaultValue, result);
        }
        public override bool OnJsAlert(global::Android.Webkit.WebView view, string url, string message, JsResult result)
        {

            return base.OnJsAlert(view, url, message, result);
        }
    }
    public class CustomWebViewClient : WebViewClient
    {
        string _javascript;
        HybridWebViewHandler webViewHandler;
        IFileService _fileService;
        MainPage _mainPage;
        /// <summary>
        /// Both services are resolved once, here, so they must be registered before the client is
        /// built. The script string is run again on every page start and finish.
        /// </summary>
        public CustomWebViewClient(HybridWebViewHandler handler, string javascript)
        {
            webViewHandler = handler;
            _javascript = javascript;
            _fileService = DependencyService.Get<IFileService>();
            _mainPage = DependencyService.Get<MainPage>();
        }

        public override bool ShouldOverrideUrlLoading(global::Android.Webkit.WebView view, string url)
        {
            List<string> ExcludeList = new List<string>()
                {
                    "book.dravavia",
                    "swish:",
                    "mode=xandroid",
                    "ecom.externalintegration.payex.com",
                    "psp-ecommerce.payex.com",
                    "payex"
                };
            if (url.Contains("OrderReceipt.aspx?OrderGuid="))
            {
                // The download runs fire-and-forget and its bool result is never observed.
                // Returning true keeps the web view from opening the receipt URL itself.
                Task.Run(async () => await _fileService.Get(url));
                return true;
            }
            if (url.StartsWith("tel:") || url.StartsWith("mailto:"))
            {
                // Wait blocks this callback until OpenAsync finishes. Unlike the swish check, this
                // prefix test is case-sensitive.
                Task.Run(async () => await _mainPage.OpenAsync(url)).Wait();
                return true;
            }
            if (url.StartsWith("bankid:/"))
            {
                Task.Run(async () => await _mainPage.OpenAsync(url)).Wait();
                return true;
            }
            if (url.ToLower().StartsWith("swish:"))
            {
                // Only a decoded URL containing deeplinking=1 reaches the platform Launcher; any
                // other swish: URL is swallowed with no navigation.
                if (HttpUtility.UrlDecode(url).ToLower().Contains("deeplinking=1"))
                {
                    Task.Run(async () => await Launcher.OpenAsync(url)).Wait();
                    return true;
                }
                return true;

            }
            if (url.Contains("google.com"))
            {
                return true;
            }
            // The URL is lowercased before matching, so fragments match in any case; URLs that
            // match fall through to LoadUrl.
            if (!ExcludeList.Any(x => url.ToLower().Contains(x)))
            {
                Task.Run(async () => await _mainPage.OpenAsync(url)).Wait();
                return true;
            }
            view.LoadUrl(url);
            return true;
        }

        /// <summary>
        /// The tab choice is an if-else chain, so the first fragment found decides. For example, a
        /// URL ending #historypage gives history, and a URL with none of the listed fragments gives
        /// booking. The Title check at the end runs on its own and can override either choice with
        /// profile.
        /// </summary>
        public override void OnPageFinished(global::Android.Webkit.WebView view, string url)
        {
            base.OnPageFinished(view, url);
            view.EvaluateJavascript(_javascript, null);
            webViewHandler.CheckIfLoggedIn();
            webViewHandler.GetLoggedInUser();
            List<string> ExcludeList = new List<string>()
            {
                "#historypage",
                "#readmore",
                "#loginpage"
            };
            if (url.Contains("#temp"))
            {
                _mainPage.SetSelectedColor("profile");
            }
            else if (url.Contains("#historypage") || url.Contains("#orderpage"))
            {
                _mainPage.SetSelectedColor("history");
            }
            else if (url.Contains("#loginpage"))
            {
                _mainPage.SetSelectedColor("profile");
            }
            else if (url.Contains("#readmore"))
            {
                _mainPage.SetSelectedColor("info");
            }
            else if (!ExcludeList.Any(x => url.ToLower().Contains(x)))
            {
                _mainPage.SetSelectedColor("booking");
            }
            if (view.Title.Contains("#loginpage"))
            {
                _mainPage.SetSelectedColor("profile");
            }
        }

        /// <summary>
        /// Because the same script is also injected in OnPageFinished, it is evaluated at both the
        /// start and the end of each load.
        /// </summary>
        public override void OnPageStarted(global::Android.Webkit.WebView view, string url, global::Android.Graphics.Bitmap favicon)
        {
            base.OnPageStarted(view, url, favicon);
            view.EvaluateJavascript(_javascript, null);
        }
    }

    /// <summary>
    /// Adapts a .NET delegate to Android's IValueCallback. Convert.ToString turns the Java result
    /// into text and yields an empty string for null.
    /// </summary>
    internal class JavascriptCallback : Java.Lang.Object, IValueCallback
    {
        System.Action<string> _callback;

        public JavascriptCallback(System.Action<string> callback)
        {
            _callback = callback;
        }

        public void OnReceiveValue(Java.Lang.Object value)
        {
            _callback?.Invoke(Convert.ToString(value));
        }
    }

    /// <summary>
    /// Page script calls invokeAction, which forwards its string to the handler's
    /// VirtualView.InvokeAction. The weak reference keeps the bridge from holding the handler
    /// alive; once the handler is collected, calls are dropped silently.
    /// </summary>
    public class JSBridge : Java.Lang.Object
    {
        readonly WeakReference<HybridWebViewHandler> hybridWebViewHandler;

        internal JSBridge(HybridWebViewHandler hybridHandler)
        {
            hybridWebViewHandler = new WeakReference<HybridWebViewHandler>(hybridHandler);
        }

        [JavascriptInterface]
        [Export("invokeAction")]
        public void InvokeAction(string data)
        {
            HybridWebViewHandler hybridHandler;
            if (hybridWebViewHandler != null && hybridWebViewHandler.TryGetTarget(out hybridHandler))
            {
                hybridHandler.VirtualView.InvokeAction(data);
            }
        }
    }
    /// <summary>
    /// Down raises pressed and Up raises released. Other actions, such as Move or Cancel, are
    /// ignored.
    /// </summary>
    public class PressableViewRenderer : Microsoft.Maui.Controls.Handlers.Compatibility.VisualElementRenderer<PressableView>
    {
        public PressableViewRenderer(Context context) : base(context)
        {
            this.Touch += Control_Touch;
        }

        void Control_Touch(object sender, TouchEventArgs e)
        {
            switch (e.Event.Action)
            {
                case MotionEventActions.Down:
                    Element?.RaisePressed();
                    break;
                case MotionEventActions.Up:
                    Element?.RaiseReleased();
                    break;
            }
        }

    }
}
