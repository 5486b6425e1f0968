// Stand-in for MAUI's Android-only hosting types (Microsoft.Maui on net10.0-android), which need the
// Android workload: the application and activity that start the app, and the compatibility
// renderer base class.
using Android.Content;
using Android.Device;
using Android.OS;
using Android.Runtime;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;

namespace Microsoft.Maui
{
    public abstract class MauiApplication : Context
    {
        protected MauiApplication(IntPtr handle, JniHandleOwnership ownership) { }

        public static MauiApplication Current { get; private set; } = null!;
        public IServiceProvider Services { get; private set; } = null!;
        public IApplication Application { get; private set; } = null!;

        protected internal abstract MauiApp CreateMauiApp();

        /// <summary>Android calls this when the app's process starts: it builds the MAUI app.</summary>
        public virtual void OnCreate()
        {
            DispatcherProvider.SetCurrent(new Phone.Dispatcher());
            Phone.SetDeviceServices();
            Current = this;
            Services = CreateMauiApp().Services;
            Application = Services.GetRequiredService<IApplication>();
        }
    }

    public class MauiAppCompatActivity : Android.App.Activity
    {
        /// <summary>
        /// Creates the window of the app's page, whose handler holds the window's MauiContext, and
        /// gives a native view to each control whose handler is the app's own (MAUI's own controls
        /// have no native view on plain net10.0).
        /// </summary>
        protected internal override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var context = new MauiContext(MauiApplication.Current.Services);
            var window = MauiApplication.Current.Application.CreateWindow(new ActivationState(context));
            var windowHandler = new WindowHandler(this);
            windowHandler.SetMauiContext(context);
            window.Handler = windowHandler;
            foreach (var view in ((IVisualTreeElement)window).GetVisualTreeDescendants().OfType<IView>())
            {
                var handler = context.Handlers.GetHandlerType(view.GetType());
                if (handler != null && !handler.Assembly.GetName().Name!.StartsWith("Microsoft.Maui"))
                    view.ToHandler(context);
            }
        }

        // As on Android, the window's platform view is the activity.
        class WindowHandler(Android.App.Activity activity) : ElementHandler<IWindow, Android.App.Activity>(ElementMapper)
        {
            protected override Android.App.Activity CreatePlatformElement() => activity;
        }
    }
}

namespace Microsoft.Maui.Controls.Handlers.Compatibility
{
    public abstract class VisualElementRenderer<TElement>(Context context) : global::Android.Views.View(context)
        where TElement : Element
    {
        public TElement? Element { get; private set; }

        public void SetElement(TElement element) => Element = element;
    }
}
