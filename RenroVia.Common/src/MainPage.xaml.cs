/*
 * Shows a configured website in the `Browser` web view with a native tab bar around it, and
 * applies colors from `TaxiAppSettings` to app resources, the status bar and the tab labels when
 * the page is built. Tab handlers call global JavaScript functions in the loaded page and record
 * whether the user has left the booking page. `SetSelectedColor` resets every tab and then
 * highlights one. Login state and the user's first name come in as strings, either JSON or iOS
 * `key = value;` text, and switch between the login and profile tabs and set the profile caption.
 */
using CommunityToolkit.Maui.Behaviors;
using CommunityToolkit.Maui.Core;
using System.Text.RegularExpressions;
using RenroVia.Common.Custom;
using RenroVia.Common.Interfaces;
using Newtonsoft.Json;

namespace RenroVia.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Set from `DependencyService` only in the settings constructor, so it stays null after
        /// the parameterless one.
        /// </summary>
        public readonly ICookieService _cookieService;
        public readonly IFileService _fileService;
        private UserData userData = new UserData();

        /// <summary>
        /// Read by nearly every method; only the settings constructor assigns it, and
        /// `RefreshBrowser(string)` changes its `WebSite`, so later `RefreshBrowser()` and
        /// `GoToCheckout` calls use the new address.
        /// </summary>
        private TaxiAppSettings currentSettings;
        /// <summary>
        /// Starts false, is cleared by `GoToBooking`, is set by the history, info and login
        /// handlers, and is reported by `GetBrowser`.
        /// </summary>
        private bool _isAwayFromBooking;

        /// <summary>
        /// Builds only the XAML; `currentSettings` stays null, so members that read it need the
        /// other constructor.
        /// </summary>
        public MainPage()
        {
            InitializeComponent();
        }

        public MainPage(TaxiAppSettings settings)
        {
            InitializeComponent();
            _cookieService = DependencyService.Get<ICookieService>();
            currentSettings = settings;

            // Replaces app-wide resource entries so elements using these keys pick up the
            // configured colors; `Color.FromArgb` takes a hex color string.
            Application.Current.Resources["backgroundColor"] = Color.FromArgb(currentSettings.BackgroundColor);
            Application.Current.Resources["textColor"] = Color.FromArgb(currentSettings.TextColor);



            // Navigation starts here, before the status bar behavior and tab colors are applied.
            Browser.Source = settings.WebSite;

            Behaviors.Add(new StatusBarBehavior
            {
                StatusBarColor = Color.FromArgb(currentSettings.StatusBarColor),
                StatusBarStyle = currentSettings.LightContent ? StatusBarStyle.LightContent : StatusBarStyle.DarkContent 
            });

            // Highlights the booking tab at startup, matching the page that is loaded first.
            bookingLabel.TextColor = Color.FromArgb(currentSettings.SelectedColor);
            bookingIcon.TextColor = Color.FromArgb(currentSettings.SelectedColor);

        }

        /// <summary>
        /// The flag is updated only after the page's script call completes; `async void` lets the
        /// method serve as a tap handler.
        /// </summary>
        public async void GoToBooking(object sender, EventArgs e)
        {
            await Browser.EvaluateJavaScriptAsync(new EvaluateJavaScriptAsyncRequest("javascript:GoToBookPage()"));
            _isAwayFromBooking = false;
        }

        public async void GoToHistory(object sender, EventArgs e)
        {
            await Browser.EvaluateJavaScriptAsync(new EvaluateJavaScriptAsyncRequest("javascript:GoToHistoryPage()"));
            _isAwayFromBooking = true;
        }

        public async void GoToInfo(object sender, EventArgs e)
        {
            await Browser.EvaluateJavaScriptAsync(new EvaluateJavaScriptAsyncRequest("javascript:GoToReadMorePage()"));
            _isAwayFromBooking = true;
        }

        public async void GoToLogin(object sender, EventArgs e)
        {
            await Browser.EvaluateJavaScriptAsync(new EvaluateJavaScriptAsyncRequest("javascript: GoToLoginPage()"));
            _isAwayFromBooking = true;
        }

        /// <summary>
        /// Reloads whatever page the web view currently shows, unlike `RefreshBrowser`, which goes
        /// back to the configured site.
        /// </summary>
        public async void Reload()
        {
            await Browser.EvaluateJavaScriptAsync(new EvaluateJavaScriptAsyncRequest("window.location.reload();"));
        }

        /// <summary>
        /// Opens the URL outside the web view through the system launcher.
        /// </summary>
        public async Task OpenAsync(string url)
        {
            await Launcher.Default.OpenAsync(url);
        }

        public void RefreshBrowser()
        {
            Browser.Source = currentSettings.WebSite;
        }

        /// <summary>
        /// Returns the away-from-booking flag, not a browser object.
        /// </summary>
        public bool GetBrowser()
        {
            return _isAwayFromBooking; 
        }

        /// <summary>
        /// Saves the URL into the settings first, so it becomes the base for later refreshes and
        /// checkouts.
        /// </summary>
        public void RefreshBrowser(string url)
        {
            currentSettings.WebSite = url;
            RefreshBrowser();
        }

        public void GoToCheckout(string checkoutref)
        {
            // Plain string concatenation, so `checkoutref` must supply any separator; a site
            // ending in `/` plus `checkout?id=5` loads that path under the site.
            Browser.Source = currentSettings.WebSite + checkoutref;
        }

        /// <summary>
        /// First resets all five tabs to `TextColor` and base sizes 18 and 12, then gives the
        /// matching tab `SelectedColor` and sizes 19 and 13. An unrecognized label leaves every tab
        /// plain.
        /// </summary>
        public void SetSelectedColor(string label)
        {
            bookingLabel.TextColor = Color.FromArgb(currentSettings.TextColor);
            historyLabel.TextColor = Color.FromArgb(currentSettings.TextColor);
            profile.TextColor = Color.FromArgb(currentSettings.TextColor);
            login.TextColor = Color.FromArgb(currentSettings.TextColor);
            infoLabel.TextColor = Color.FromArgb(currentSettings.TextColor);

            bookingIcon.TextColor = Color.FromArgb(currentSettings.TextColor);
            historyIcon.TextColor = Color.FromArgb(currentSettings.TextColor);
            profileIcon.TextColor = Color.FromArgb(currentSettings.TextColor);
            loginIcon.TextColor = Color.FromArgb(currentSettings.TextColor);
            infoIcon.TextColor = Color.FromArgb(currentSettings.TextColor);


            bookingIcon.FontSize = 18;
            bookingLabel.FontSize = 12;

            historyIcon.FontSize = 18;
            historyLabel.FontSize = 12;

            profileIcon.FontSize = 18;
            profile.FontSize = 12;

            login.FontSize = 12;
            loginIcon.FontSize = 18;

            infoIcon.FontSize = 18;
            infoLabel.FontSize = 12;


            // Opacity is changed only when `SelectedColor` differs from this exact, case-sensitive
            // string; otherwise icon opacity is left as it was.
            if(currentSettings.SelectedColor != "#ff8621")
            {
                infoIcon.Opacity = 1;
                loginIcon.Opacity = 1;
                profileIcon.Opacity = 1;
                historyIcon.Opacity = 1;
                bookingIcon.Opacity = 1;
            }


            if (label == "booking")
            {
                bookingIcon.TextColor = Color.FromArgb(currentSettings.SelectedColor);
                bookingIcon.FontSize = 18 + 1;
                bookingLabel.FontSize = 12 + 1;
                if (currentSettings.SelectedColor != "#ff8621")
                {
                    bookingIcon.Opacity = 0.6;
                }
            }
            else if (label == "history")
            {
                historyIcon.TextColor = Color.FromArgb(currentSettings.SelectedColor);
                historyIcon.FontSize = 18 + 1;
                historyLabel.FontSize = 12 + 1;
                if (currentSettings.SelectedColor != "#ff8621")
                {
                    historyIcon.Opacity = 0.6;
                }
            }
            else if (label == "profile")
            {
                // "profile" highlights both the profile and login tabs, since `ImLoggedIn` shows
                // only one of them at a time.
                profileIcon.TextColor = Color.FromArgb(currentSettings.SelectedColor);
                loginIcon.TextColor = Color.FromArgb(currentSettings.SelectedColor);

                profileIcon.FontSize = 18 + 1;
                profile.FontSize = 12 + 1;

                login.FontSize = 12 + 1;
                loginIcon.FontSize = 18 + 1;
                if (currentSettings.SelectedColor != "#ff8621")
                {
                    loginIcon.Opacity = 0.6;
                    profileIcon.Opacity = 0.6;
                }
            }
            else if (label == "info")
            {
                infoIcon.TextColor = Color.FromArgb(currentSettings.SelectedColor);

                infoIcon.FontSize = 18 + 1;
                infoLabel.FontSize = 12 + 1;
                if (currentSettings.SelectedColor != "#ff8621")
                {
                    infoIcon.Opacity = 0.6;
                }
            }
        }

        /// <summary>
        /// `bool.TryParse` accepts "true" in any letter case; null, "false" or any unparseable text
        /// shows the login tab instead of the profile tab.
        /// </summary>
        public void ImLoggedIn(string r)
        {

            if (bool.TryParse(r, out bool response) && response)
            {
                loginIcon.IsVisible = false; 
                login.IsVisible = false;
                profileIcon.IsVisible = true;
                profile.IsVisible = true;
            }
            else
            {
                profileIcon.IsVisible = false; 
                profile.IsVisible = false;

                loginIcon.IsVisible = true;
                login.IsVisible = true;
            }
        }

        /// <summary>
        /// Expects text holding entries such as `FirstName = "X";`. Missing names get Swedish
        /// placeholder text. The last name is decoded but never displayed.
        /// </summary>
        public void GetLoggedInUseriOS(string result)
        {

            if (string.IsNullOrWhiteSpace(result))
            {
                // The result is null, empty or whitespace, so exit the method.
                return;
            }

            string firstName = ExtractValue(result, "FirstName");
            string lastName = ExtractValue(result, "LastName");

            if (string.IsNullOrWhiteSpace(firstName) || string.IsNullOrWhiteSpace(lastName))
            {
                firstName = string.IsNullOrWhiteSpace(firstName) ? "Förnamn ej angivet" : firstName;
                lastName = string.IsNullOrWhiteSpace(lastName) ? "Efternamn ej angivet" : lastName;
            }

            // Decode Unicode escape sequences for specific UTF-8 characters
            firstName = DecodeUnicodeEscapes(firstName);
            lastName = DecodeUnicodeEscapes(lastName);
            // A first name longer than 9 characters is cut to 9 plus "...", so a 12-character name
            // shows its first 9 characters followed by the dots.
            if (firstName.Length > 9)
            {
                profile.Text = firstName.Substring(0, 9) + "...";

            }
            else
            {
                profile.Text = firstName;

            }


        }

        /// <summary>
        /// Works on literal backslash-U text, not real escapes, and matches only these exact forms
        /// with lowercase hex; any other sequence passes through unchanged. `\U2026` becomes three
        /// periods rather than one character.
        /// </summary>
        private string DecodeUnicodeEscapes(string input)
        {
            // Replace each Unicode escape sequence with the corresponding UTF-8 character
            return input
                .Replace("\\U00f6", "ö")
                .Replace("\\U00d6", "Ö")
                .Replace("\\U00e4", "ä")
                .Replace("\\U00c4", "Ä")
                .Replace("\\U00e5", "å")
                .Replace("\\U00c5", "Å")
                .Replace("\\U00fc", "ü")
                .Replace("\\U00dc", "Ü")
                .Replace("\\U00e9", "é")
                .Replace("\\U00c9", "É")
                .Replace("\\U00e8", "è")
                .Replace("\\U00c8", "È")
                .Replace("\\U00e0", "à")
                .Replace("\\U00c0", "À")
                .Replace("\\U00e7", "ç")
                .Replace("\\U00c7", "Ç")
                .Replace("\\U00f1", "ñ")
                .Replace("\\U00d1", "Ñ")
                .Replace("\\U2026", "...")
                .Replace("\\U2013", "–")
                .Replace("\\U2014", "—")
                .Replace("\\U201c", "“")
                .Replace("\\U201d", "”")
                .Replace("\\U2018", "‘")
                .Replace("\\U2019", "’");
        }

        /// <summary>
        /// The pattern is the key, then ` = `, an optional quote, a captured run of characters up
        /// to the next quote or semicolon, an optional quote, and a semicolon. Both `FirstName =
        /// "X";` and `FirstName = X;` yield X. The first match in the text wins.
        /// </summary>
        private string ExtractValue(string data, string key)
        {
            // Using a regular expression to match and extract the value for the given key
            Match match = Regex.Match(data, $"{key} = \"?([^\";]*)\"?;");

            // If the regular expression finds a match, return the matched value, otherwise return an empty string
            return match.Success ? match.Groups[1].Value : string.Empty;
        }

        /// <summary>
        /// Used for the JSON form of the user; an empty string or the literal text "null" means no
        /// user and leaves the caption unchanged.
        /// </summary>
        public void GetLoggedInUser(string result)
        {

            if (string.IsNullOrEmpty(result) || result == "null")
            {
                return;
            }

            UserData? user = null;
            try
            {
                // Malformed JSON is swallowed by the catch below, and the profile caption keeps
                // its previous text.
                user = JsonConvert.DeserializeObject<UserData>(result);
            }
            catch (Exception)
            {
                return;
            }

            if (user == null)
            {
                return;
            }

            // An absent first name sets the caption to an empty string rather than keeping the old
            // text.
            string firstName = !string.IsNullOrEmpty(user.FirstName) ? user.FirstName : "";

            


            // The limit here is 10 characters, one more than the iOS path; an 11-character name
            // shows 10 plus "...".
            if (firstName.Length > 10)
            {
                profile.Text = firstName.Substring(0, 10) + "...";

            }
            else
            {
                profile.Text = firstName;

            }

        }
        /// <summary>
        /// Returns true only for text that parses as true; "false", null and anything unparseable
        /// all give false.
        /// </summary>
        public bool GetResponseValue(string response)
        {


            if (bool.TryParse(response, out bool value))
            {
                if (value)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;

        }
    }
}
