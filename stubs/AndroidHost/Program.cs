// Stand-in for the phone: the app's start on this machine. It starts the app as Android does, with
// the link given as its argument if any, then passes on what the user and the website do, one
// event a line on standard input (the events are in the README), and prints the tab bar after each.
using Android.Device;
using RenroVia.Common.Custom;
using RenroVia.Ixlevia;

Phone.Start<MainApplication, MainActivity>(args.FirstOrDefault());
PrintTabBar();
while (Console.ReadLine() is { } line)
{
    var words = line.Split(' ', 3);
    var rest = line.Contains(' ') ? line[(line.IndexOf(' ') + 1)..] : "";
    switch (words[0])
    {
        case "open": Phone.Open(rest); break;
        case "go": Phone.Go(rest); break;
        case "tap": Phone.Tap(rest); break;
        case "answer": Phone.Answers[words[1]] = words[2]; break;
        case "location": Phone.Location(rest); break;
        case "bridge": Phone.CallApp("jsBridge", "invokeAction", rest); break;
        case "permission": Phone.AnswerPermissions(rest == "grant"); break;
        default: Console.WriteLine($"unknown event: {line}"); continue;
    }
    PrintTabBar();
}
// The app runs on after the last event, as on a phone: work that it started in the background,
// such as a receipt download, gets a moment to end.
Thread.Sleep(1000);

// Each visible tab: its label's text and colour, then its icon's colour, size and opacity.
static void PrintTabBar()
{
    var labels = Phone.Page.GetVisualTreeDescendants().OfType<Label>().Where(l => l.IsVisible).ToList();
    var tabs = labels.Zip(labels.Skip(1)).Where(pair => pair.First is IconLabel && pair.Second is not IconLabel)
        .Select(pair => $"{pair.Second.Text} {pair.Second.TextColor.ToHex()} (icon {pair.First.TextColor.ToHex()} {pair.First.FontSize} {pair.First.Opacity})");
    Console.WriteLine("tab bar: " + string.Join(" | ", tabs));
}
