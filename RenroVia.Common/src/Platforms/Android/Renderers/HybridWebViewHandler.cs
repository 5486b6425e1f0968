/*
 * Backs the HybridWebView control with an Android web view that has JavaScript turned on, a custom
 * page client and chrome client, and a jsBridge object that the page can call. The Source mapper
 * loads URL sources. The EvaluateJavaScriptAsync command runs the request's script and completes
 * the request with the script's result string. Two further methods run ImLoggedIn() and
 * GetLoggedInUser() on the page and hand the raw results to the MainPage that DependencyService
 * resolves.
 */
using Microsoft.Maui.Handlers;
using RenroVia.Common.Custom;

namespace RenroVia.Common.Platforms.Android.Renderers
{
    /// <summary>The HybridWebView's Android web view, with the page's bridge back to the app.</summary>
    public class HybridWebViewHandler : ViewHandler<HybridWebView, global::Android.Webkit.WebView>
    {
        /// <summary>
        /// The page client is given this script, which defines invokeCSharpAction on the page and
        /// forwards its argument to the object added as jsBridge in CreatePlatformView, so both
        /// names must stay in step.
        /// </summary>
        const string JavascriptFunction = "function invokeCSharpAction(data){jsBridge.invokeAction(data);}";

        public static readonly PropertyMapper<HybridWebView, HybridWebViewHandler> Mapper = new(ViewMapper)
        {
            [nameof(HybridWebView.Source)] = MapSource,
        };

        public static readonly CommandMapper<HybridWebView, HybridWebViewHandler> CommandMapper = new(ViewCommandMapper)
        {
            [nameof(HybridWebView.EvaluateJavaScriptAsync)] = MapEvaluateJavaScriptAsync,
        };

        public HybridWebViewHandler() : base(Mapper, CommandMapper)
        {
        }

        protected override global::Android.Webkit.WebView CreatePlatformView()
        {
            var webView = new global::Android.Webkit.WebView(MauiApplication.Current);
            webView.Settings.JavaScriptEnabled = true;
            webView.SetWebViewClient(new CustomWebViewClient(this, JavascriptFunction));
            webView.SetWebChromeClient(new CustomWebChromeClient());
            webView.AddJavascriptInterface(new JSBridge(this), "jsBridge");
            return webView;
        }

        static void MapSource(HybridWebViewHandler handler, HybridWebView view)
        {
            // Only URL sources are loaded; a null Source or any other kind of WebViewSource leaves
            // the current page as it is.
            if (view.Source is UrlWebViewSource source)
                handler.PlatformView.LoadUrl(source.Url);
        }

        static void MapEvaluateJavaScriptAsync(HybridWebViewHandler handler, HybridWebView view, object? args)
        {
            if (args is EvaluateJavaScriptAsyncRequest request)
                handler.PlatformView.EvaluateJavascript(request.Script, new JavascriptCallback(result => request.TrySetResult(result)));
        }

        public void CheckIfLoggedIn() =>
            PlatformView.EvaluateJavascript("ImLoggedIn()", new JavascriptCallback(result => DependencyService.Get<MainPage>().ImLoggedIn(result)));

        public void GetLoggedInUser() =>
            PlatformView.EvaluateJavascript("GetLoggedInUser()", new JavascriptCallback(result => DependencyService.Get<MainPage>().GetLoggedInUser(result)));
    }
}
