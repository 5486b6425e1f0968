/*
 * Drives the app end to end on the Phone device model. Most tests start the app through Start and
 * then act as the user or the website through Phone: taps, links, page navigations, script answers
 * and permission replies. They then assert on the lines Phone prints or on the shared page's
 * controls. Phone's Log, Granted and Answers are static and outlive each start, so Start resets
 * the granted permissions itself, and LogAfter clears the log so that a check sees only the lines
 * one action printed.
 */
using System.Net;
using System.Net.Sockets;
using Android;
using Android.Content;
using Android.Device;
using Android.Views;
using CommunityToolkit.Maui.Behaviors;
using CommunityToolkit.Maui.Core;
using RenroVia.Common.Custom;
using RenroVia.Common.CustomRenderer;
using RenroVia.Common.Platforms.Android.Renderers;
using RenroVia.Ixlevia;
using RenroVia.Ixlevia.Resources.Configuration;
using SharedPage = RenroVia.Common.MainPage;

namespace RenroVia.Tests;

/// <summary>What the app does, started on the device stand-in as stubs/AndroidHost starts it.</summary>
public class AppTests
{
    /// <summary>
    /// The configured start address; the checkout tests expect "&amp;checkoutref=..." to be
    /// appended straight to it, so it must already carry a query.
    /// </summary>
    static readonly string Site = AppConfiguration.GetUrl();
    static readonly Color Selected = Color.FromArgb(AppConfiguration.GetSelectedColor());
    /// <summary>
    /// The five tab icon names; the highlight test sorts the matching names before joining them, so
    /// its expected strings are in alphabetical order, e.g. "loginIcon profileIcon".
    /// </summary>
    static readonly string[] Icons = ["bookingIcon", "historyIcon", "loginIcon", "profileIcon", "infoIcon"];

    // Fine location is granted unless asked otherwise, so that no prompt is left open.
    static SharedPage Start(string? link = null, bool granted = true)
    {
        // Phone.Start keeps granted permissions as a phone does, so they are cleared here to make
        // each start see only what this call asks for.
        Phone.Granted.Clear();
        if (granted)
            Phone.Granted.Add(Manifest.Permission.AccessFineLocation);
        Phone.Start<MainApplication, MainActivity>(link);
        // Returns the shared page that start-up left in DependencyService, the same object to
        // which the web view handler hands script results.
        return DependencyService.Get<SharedPage>();
    }

    /// <summary>
    /// Settings for pages that tests build directly; only the selected colour varies, and
    /// LightContent false is what the status bar test expects to become DarkContent.
    /// </summary>
    static TaxiAppSettings Settings(string selectedColor) => new()
    {
        BackgroundColor = "#000001", StatusBarColor = "#000002", TextColor = "#FFFFFF",
        SelectedColor = selectedColor, LightContent = false, WebSite = Site,
    };

    static List<string> LogAfter(Action action)
    {
        // The log is cleared first and then copied, so the result holds only the lines printed
        // during action and later prints cannot change it.
        Phone.Log.Clear();
        action();
        return Phone.Log.ToList();
    }

    [Fact]
    public void StartLoadsTheConfiguredAddressInTheConfiguredColours()
    {
        var page = Start();

        // Phone.Start clears the log, so this requires the load of the configured address to be
        // the very first line that start-up prints.
        Assert.Equal($"web view: load {Site}", Phone.Log[0]);
        Assert.Equal(Color.FromArgb(AppConfiguration.GetBackgroundColor()), page.BackgroundColor);
    }

    [Fact]
    public void LocationIsAskedForWhenMissingAndThePageReloadsAfterEitherAnswer()
    {
        Start();
        Assert.DoesNotContain(Phone.Log, line => line.StartsWith("permissions"));

        foreach (var grant in new[] { true, false })
        {
            // With nothing granted, the app asks for both location permissions, and the prompt is
            // the last line printed; either answer must then reload the start address.
            Start(granted: false);
            Assert.Equal("permissions: asking the user for android.permission.ACCESS_COARSE_LOCATION, android.permission.ACCESS_FINE_LOCATION", Phone.Log[^1]);
            Assert.Equal($"web view: load {Site}", LogAfter(() => Phone.AnswerPermissions(grant))[0]);
        }
    }

    [Fact]
    public void PaymentLinkGoesToTheCheckoutAtAColdStartAndWhileRunning()
    {
        Start("dravavia://pay?checkoutref=7");
        // Trace: the link's query "checkoutref=7" becomes "&checkoutref=7" after the site address,
        // followed by the "#paymentcheckout" anchor; Phone.Open with "checkoutref=8" must give the
        // same while the app runs.
        Assert.Contains($"web view: load {Site}&checkoutref=7#paymentcheckout", Phone.Log);

        Assert.Equal($"web view: load {Site}&checkoutref=8#paymentcheckout", LogAfter(() => Phone.Open("dravavia://pay?checkoutref=8"))[0]);
    }

    [Fact]
    public void OtherLinksChangeNothing()
    {
        // A pay link without checkoutref must not reach the checkout, and while the app runs it
        // prints nothing; a link with a scheme that no intent filter names never reaches the
        // activity, so Phone's refusal is the only line.
        Start("dravavia://pay?order=7");
        Assert.DoesNotContain(Phone.Log, line => line.Contains("paymentcheckout"));

        Assert.Empty(LogAfter(() => Phone.Open("dravavia://pay?order=8")));
        Assert.Equal(["link: other://pay?checkoutref=8 is not for this app"], LogAfter(() => Phone.Open("other://pay?checkoutref=8")));
    }

    [Fact]
    public void EachTabRunsItsPageFunction()
    {
        var page = Start();

        // Each tab label triggers exactly one script, matched character for character (the Log in
        // script keeps a space after "javascript:"); the third value is what GetBrowser must
        // return afterwards, and only Book expects false.
        foreach (var (tab, script, browser) in new[]
        {
            ("History", "javascript:GoToHistoryPage()", true), ("Book", "javascript:GoToBookPage()", false),
            ("Log in", "javascript: GoToLoginPage()", true), ("More", "javascript:GoToReadMorePage()", true),
        })
        {
            Assert.Equal([$"web view: evaluate {script}"], LogAfter(() => Phone.Tap(tab)));
            Assert.Equal(browser, page.GetBrowser());
        }
    }

    [Theory]
    [InlineData("#temp", "loginIcon profileIcon")]
    [InlineData("#historypage", "historyIcon")]
    [InlineData("#orderpage", "historyIcon")]
    [InlineData("#loginpage", "loginIcon profileIcon")]
    [InlineData("#readmore", "infoIcon")]
    [InlineData("#historypage#loginpage", "loginIcon profileIcon")] // the title's rule comes last
    [InlineData("#start", "bookingIcon")]
    public void FinishedPageHighlightsTheTabOfItsAddress(string anchor, string highlighted)
    {
        // Go runs the page's start and finish callbacks before it returns, so highlighting is
        // settled at once; an icon counts as highlighted when its colour equals the configured
        // selected colour.
        var page = Start();
        Phone.Go(Site + anchor);

        Assert.Equal(highlighted, string.Join(" ", Icons.Where(name => page.FindByName<IconLabel>(name).TextColor.Equals(Selected)).Order()));
    }

    [Fact]
    public void SelectedTabGrowsAndOnlyAnotherColourThanFf8621DimsItsIcon()
    {
        Start();
        // A page built from Settings with a colour other than #FF8621: selecting history and then
        // info leaves the info icon green at size 19 with opacity 0.6 and its label at 13, while
        // history falls back to white at 18 and 12.
        var page = new SharedPage(Settings("#00FF00"));
        page.SetSelectedColor("history");
        page.SetSelectedColor("info");

        (Color, double, double) Icon(string name) =>
            (page.FindByName<IconLabel>(name).TextColor, page.FindByName<IconLabel>(name).FontSize, page.FindByName<IconLabel>(name).Opacity);

        Assert.Equal((Color.FromArgb("#00FF00"), 19d, 0.6), Icon("infoIcon"));
        Assert.Equal(13, page.FindByName<Label>("infoLabel").FontSize);
        Assert.Equal((Colors.White, 18d, 1d), Icon("historyIcon"));
        Assert.Equal(12, page.FindByName<Label>("historyLabel").FontSize);

        // The page of the started app, which uses the configured selected colour, must keep the
        // selected icon at full opacity.
        var app = Start();
        app.SetSelectedColor("info");
        Assert.Equal(1, app.FindByName<IconLabel>("infoIcon").Opacity);
    }

    [Fact]
    public void FinishedPageShowsTheProfileOfALoggedInUser()
    {
        var page = Start();
        // ImLoggedIn() answers true and GetLoggedInUser() answers JSON, so the finished page swaps
        // the login label for the profile label; the eleven-character first name is cut to ten
        // characters plus "...".
        Phone.Answers["ImLoggedIn()"] = "true";
        Phone.Answers["GetLoggedInUser()"] = "{\"FirstName\":\"Maximiliana\"}";
        Phone.Go(Site);

        Assert.False(page.FindByName<Label>("login").IsVisible);
        Assert.True(page.FindByName<Label>("profile").IsVisible);
        Assert.Equal("Maximilian...", page.FindByName<Label>("profile").Text);
    }

    [Fact]
    public void OnlyTrueShowsTheProfile()
    {
        var page = Start();

        // Only the exact answer "true" shows the profile; "yes" and "false" show the login label,
        // and the order checks the switch in both directions.
        foreach (var (answer, loggedIn) in new[] { ("true", true), ("yes", false), ("true", true), ("false", false) })
        {
            page.ImLoggedIn(answer);
            Assert.Equal((loggedIn, !loggedIn), (page.FindByName<Label>("profile").IsVisible, page.FindByName<Label>("login").IsVisible));
        }
    }

    [Fact]
    public void LoggedInUserNamesTheProfileCutPastTenCharacters()
    {
        var page = Start();
        var profile = page.FindByName<Label>("profile");

        // Trace: a ten-character name shows in full and an eleven-character one as its first ten
        // plus "..."; "null", empty or malformed JSON leave the label as it was, while valid JSON
        // without FirstName empties it.
        page.GetLoggedInUser("{\"FirstName\":\"Alexandria\"}");
        Assert.Equal("Alexandria", profile.Text);
        foreach (var ignored in new[] { "null", "", "{not json" })
        {
            page.GetLoggedInUser(ignored);
            Assert.Equal("Alexandria", profile.Text);
        }
        page.GetLoggedInUser("{\"FirstName\":\"Maximiliana\"}");
        Assert.Equal("Maximilian...", profile.Text);
        page.GetLoggedInUser("{\"LastName\":\"Berg\"}");
        Assert.Equal("", profile.Text);
    }

    [Fact]
    public void IOSUserNamesTheProfileCutPastNineCharacters()
    {
        var page = Start();
        var profile = page.FindByName<Label>("profile");

        // iOS results come in the property-list text form: the \U00f6 escape must decode to ö, a
        // missing FirstName gives a fixed placeholder, and names longer than nine characters keep
        // nine plus "...".
        page.GetLoggedInUseriOS("{FirstName = \"J\\U00f6rgen\"; LastName = Berg;}");
        Assert.Equal("Jörgen", profile.Text);
        page.GetLoggedInUseriOS("{LastName = Berg;}");
        Assert.Equal("Förnamn e...", profile.Text);
        page.GetLoggedInUseriOS("{FirstName = Christoffer; LastName = Berg;}");
        Assert.Equal("Christoff...", profile.Text);
    }

    [Fact]
    public void LinksAreRoutedByKind()
    {
        Start();
        // Binding a listener to port 0 lets the operating system pick a free port, which the HTTP
        // listener takes over once the probe has released it.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        using var server = new HttpListener();
        server.Prefixes.Add($"http://127.0.0.1:{port}/");
        server.Start();
        var tapped = new TaskCompletionSource();
        // The server answers only after tapped is set, so if Go waited for the download it would
        // block until the five-second timeout, and the empty-log assertion would then fail.
        server.GetContextAsync().ContinueWith(request =>
        {
            tapped.Task.Wait(5000);
            request.Result.Response.OutputStream.Write("%PDF-1.4"u8);
            request.Result.Response.Close();
        });

        // The receipt downloads while the tap returns at once: the server answers only after it.
        Assert.Empty(LogAfter(() => Phone.Go($"http://127.0.0.1:{port}/OrderReceipt.aspx?OrderGuid=1")));
        tapped.SetResult();
        // The download ends in the background after tapped is set; waiting up to five seconds for
        // its line avoids a race, and the 8 bytes are the "%PDF-1.4" that the server wrote.
        SpinWait.SpinUntil(() => Phone.Log.Count > 0, 5000);
        Assert.Equal(["launcher: open file Kvitto.pdf, 8 bytes"], Phone.Log);

        // Each address goes to the launcher unchanged or, where opened is null, is taken over with
        // no line at all: the pay link without deeplinking=1 and the maps address print nothing.
        foreach (var (url, opened) in new[]
        {
            ("tel:0701234567", "tel:0701234567"), ("mailto:a@b.se", "mailto:a@b.se"),
            ("bankid:///?autostarttoken=1", "bankid:///?autostarttoken=1"), ("swish://pay?token=1", null),
            ("swish://pay?token=1&deeplinking=1", "swish://pay?token=1&deeplinking=1"),
            ("https://www.google.com/maps", null), ("https://elsewhere.example/", "https://elsewhere.example/"),
        })
            Assert.Equal(opened == null ? [] : [$"launcher: open {opened}"], LogAfter(() => Phone.Go(url)));

        // An address on the configured site must be loaded in the web view exactly once.
        Assert.Equal(1, LogAfter(() => Phone.Go(Site + "#x")).Count(line => line == $"web view: load {Site}#x"));
    }

    [Fact]
    public void OnlyTheBookingHostGetsTheLocation()
    {
        Start();

        // Only the booking host's origin is allowed the location; any other origin is refused.
        Assert.Equal(["location: https://book.dravavia.se allowed", "location: https://maps.example refused"],
            LogAfter(() => { Phone.Location("https://book.dravavia.se"); Phone.Location("https://maps.example"); }));
    }

    [Fact]
    public void PageBridgeReachesTheWebViewsAction()
    {
        var page = Start();
        string? received = null;
        // The action is registered on the control named Browser; calling the exported invokeAction
        // on jsBridge must reach it with the data unchanged.
        page.FindByName<RenroVia.Common.Custom.HybridWebView>("Browser").RegisterAction(data => received = data);

        Phone.CallApp("jsBridge", "invokeAction", "hello");

        Assert.Equal("hello", received);
    }

    [Fact]
    public void PageCallsDriveTheWebView()
    {
        var page = Start();
        const string address = "https://book.ridereserve.example/?mode=XANDROID";

        var log = LogAfter(() =>
        {
            page.Reload();
            page.RefreshBrowser(address);
            page.GoToCheckout("&checkoutref=9");
            page.RefreshBrowser();
            page.OpenAsync("tel:112").Wait();
        });

        // The filter drops every evaluate line except the reload, so only this order is checked:
        // RefreshBrowser with no argument reloads the last address it was given, and GoToCheckout
        // appends its text to that address.
        Assert.Equal(["web view: evaluate window.location.reload();", $"web view: load {address}", $"web view: load {address}&checkoutref=9", $"web view: load {address}", "launcher: open tel:112"],
            log.Where(line => !line.Contains("evaluate") || line.Contains("reload")));
        // GetResponseValue gives true only for the exact text "true".
        Assert.Equal([true, false, false], new[] { "true", "false", "yes" }.Select(page.GetResponseValue));
    }

    [Fact]
    public void StatusBarTakesTheSettingsStatusBarColourAndStyle()
    {
        Start();
        // A page built from Settings carries exactly one StatusBarBehavior, which takes
        // StatusBarColor and, with LightContent false, the dark style.
        var statusBar = new SharedPage(Settings("#00FF00")).Behaviors.OfType<StatusBarBehavior>().Single();

        Assert.Equal((Color.FromArgb("#000002"), StatusBarStyle.DarkContent), (statusBar.StatusBarColor, statusBar.StatusBarStyle));
    }

    [Fact]
    public void CounterPageCountsClicksAndReadsThemAloud()
    {
        Start();
        // The counter page is built directly; each click announces the running count, using the
        // singular "time" for one.
        var button = new RenroVia.Ixlevia.MainPage().FindByName<Button>("CounterBtn");

        var log = LogAfter(() =>
        {
            ((IButtonController)button).SendClicked();
            ((IButtonController)button).SendClicked();
        });

        Assert.Equal(["screen reader: Clicked 1 time", "screen reader: Clicked 2 times"], log);
    }

    [Fact]
    public void ShellShowsTheSharedPage()
    {
        Start();
        var shell = new AppShell();
        Application.Current!.Windows[0].Page = shell;

        // The shell's current item, section and content are followed down to the content, which
        // must create the shared page.
        var content = (IShellContentController)shell.CurrentItem.CurrentItem.CurrentItem;

        Assert.IsType<SharedPage>(content.GetOrCreateContent());
    }

    [Fact]
    public void RendererTurnsTouchDownAndUpIntoPressedAndReleased()
    {
        var view = new PressableView();
        var events = new List<string>();
        view.Pressed += (_, _) => events.Add("pressed");
        view.Released += (_, _) => events.Add("released");
        // The renderer needs no started app: it is bound to the view with SetElement, and Down
        // then Up must raise Pressed then Released, in that order.
        var renderer = new PressableViewRenderer(new Context());
        renderer.SetElement(view);

        renderer.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down));
        renderer.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up));

        Assert.Equal(["pressed", "released"], events);
    }
}
