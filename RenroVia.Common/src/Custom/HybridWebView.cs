namespace RenroVia.Common.Custom
{
    /// <summary>
    /// The page's web view. Its handler runs scripts on the page, and the page's
    /// invokeCSharpAction(data) comes back through InvokeAction to the registered action.
    /// </summary>
    public class HybridWebView : View
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(WebViewSource), typeof(HybridWebView));

        Action<string>? action;

        public WebViewSource Source
        {
            get => (WebViewSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public void RegisterAction(Action<string> callback) => action = callback;

        public void InvokeAction(string data) => action?.Invoke(data);

        /// <summary>Runs the request's script on the page; completes with the script's result.</summary>
        public Task<string> EvaluateJavaScriptAsync(EvaluateJavaScriptAsyncRequest request)
        {
            Handler?.Invoke(nameof(EvaluateJavaScriptAsync), request);
            return request.Task;
        }
    }
}
