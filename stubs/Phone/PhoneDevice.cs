// The phone stand-in: does the Android head's part (sets Xamarin.Forms up without a platform,
// registers the app's platform services, points the app at the stand-in server, creates App) and
// lets a user or a test drive the app with typed commands (see README).
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using DeviceServices;
using Plugin.FirebasePushNotification;
using Server;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Application = Xamarin.Forms.Application;

namespace Phone
{
    public sealed class PhoneDevice : IDisposable
    {
        readonly StringBuilder printed = new();
        readonly UiThread ui;
        readonly List<(Page Page, AlertArguments Args)> alerts = new();
        readonly Dictionary<WebView, (string Url, string Text)> loaded = new();
        readonly Dictionary<ListView, (object Source, List<Cell> Cells)> rows = new();
        readonly ScreenLockService screenLock = new();

        public PhoneDevice(string dataFolder, string serverStateFile)
        {
            Directory.CreateDirectory(dataFolder);
            PhoneState.DataFolder = dataFolder;
            PhoneState.Print = Print;
            PhoneState.IsConnected = true;
            PhoneState.PermissionGranted = true;
            PhoneState.Location = new Location(22.57, 88.36);
            PhoneState.Loading = null;
            var idFile = Path.Combine(dataFolder, "device-id");
            bool firstStart = !File.Exists(idFile);
            if (firstStart)
                File.WriteAllText(idFile, Guid.NewGuid().ToString("N"));
            PhoneState.DeviceId = File.ReadAllText(idFile).Trim();

            Server = StandInServer.Start(serverStateFile, Print);
            ui = new UiThread(ex => Print($"[crash] {ex.GetType().FullName}: {ex.Message}"));
            ui.Invoke(() =>
            {
                Device.PlatformServices = new PlatformServices(ui, Print);
                Device.Info = new PhoneDeviceInfo();
                DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResources());
                DependencyService.RegisterSingleton<PotatoNotificationApp2.IScreenLockService>(screenLock);
                // Alerts are not shown as Android dialogs: each is kept in this list, rendered as
                // an [alert] text line, and waits until an answer command sets its result.
                MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) => alerts.Add((page, args)));
                Preferences.Set("BaseUrl", Server.Url + "/api/apimain/");
                new PotatoNotificationApp2.App();
                // A random 32-hex-digit token stands in for the one FCM issues, and it is raised
                // only when no device-id file existed yet.
                if (firstStart)
                    CrossFirebasePushNotification.Current.RaiseTokenRefresh(Guid.NewGuid().ToString("N"));
            });
            WaitIdle();
        }

        /// <summary>The stand-in server this phone talks to; tests reach its store through it.</summary>
        public StandInServer Server { get; }

        public bool Quit { get; private set; }

        void Print(string line)
        {
            lock (printed)
                printed.AppendLine(line);
        }

        /// <summary>Runs one command, waits until the work it started is done, and answers what was
        /// printed meanwhile followed by the screen.</summary>
        public string Send(string command)
        {
            command = command.Trim();
            var space = command.IndexOf(' ');
            var verb = space < 0 ? command : command[..space];
            var rest = space < 0 ? "" : command[(space + 1)..].Trim();
            switch (verb)
            {
                case "": break;
                case "screen": break;
                case "quit": Quit = true; return Take();
                case "network": PhoneState.IsConnected = rest != "off"; break;
                case "permission": PhoneState.PermissionGranted = rest != "deny"; break;
                case "location":
                    var parts = rest.Split(',');
                    PhoneState.Location = rest == "none" || parts.Length != 2 ? null
                        : new Location(double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture));
                    break;
                default:
                    ui.Invoke(() => Run(verb, rest));
                    break;
            }
            WaitIdle();
            return Take() + Render();
        }

        string Take()
        {
            lock (printed)
            {
                var text = printed.ToString();
                printed.Clear();
                return text;
            }
        }

        void Run(string verb, string rest)
        {
            switch (verb)
            {
                case "tap": Tap(rest); break;
                case "type":
                    var typeArgs = SplitTarget(rest);
                    switch (Find(typeArgs.Target))
                    {
                        case Entry e: e.Text = typeArgs.Value; break;
                        case Editor e: e.Text = typeArgs.Value; break;
                        case SearchBar s: s.Text = typeArgs.Value; break;
                        case null: break;
                        default: Print($"{typeArgs.Target} takes no text"); break;
                    }
                    break;
                case "enter":
                    switch (Find(rest))
                    {
                        case Entry e: ((IEntryController)e).SendCompleted(); break;
                        case Editor e: ((IEditorController)e).SendCompleted(); break;
                        case SearchBar s: ((ISearchBarController)s).OnSearchButtonPressed(); break;
                        case null: break;
                        default: Print($"{rest} has no keyboard"); break;
                    }
                    break;
                case "pick":
                    var pickArgs = SplitTarget(rest);
                    if (Find(pickArgs.Target) is Picker picker)
                    {
                        var index = picker.Items.ToList().FindIndex(i => string.Equals(i, pickArgs.Value, StringComparison.OrdinalIgnoreCase));
                        if (index < 0)
                            Print($"no item {pickArgs.Value} in {pickArgs.Target}");
                        else
                            picker.SelectedIndex = index;
                    }
                    break;
                case "date":
                    var dateArgs = SplitTarget(rest);
                    if (Find(dateArgs.Target) is DatePicker datePicker)
                    {
                        if (DateTime.TryParseExact(dateArgs.Value, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                            datePicker.Date = date;
                        else
                            Print($"not a date: {dateArgs.Value}");
                    }
                    break;
                case "back": Back(); break;
                case "menu":
                    var shell = Chain().LastOrDefault(p => p is MasterDetailPage || p is FlyoutPage);
                    if (shell is MasterDetailPage md) md.IsPresented = !md.IsPresented;
                    else if (shell is FlyoutPage fp) fp.IsPresented = !fp.IsPresented;
                    else Print("no side menu here");
                    break;
                case "answer":
                    var alert = alerts.LastOrDefault();
                    if (alert.Args == null)
                        Print("no alert to answer");
                    else if (string.Equals(rest, alert.Args.Accept, StringComparison.OrdinalIgnoreCase))
                        Answer(alert, true);
                    else if (string.Equals(rest, alert.Args.Cancel, StringComparison.OrdinalIgnoreCase))
                        Answer(alert, false);
                    else
                        Print($"the alert has no button {rest}");
                    break;
                case "notify":
                    var data = new Dictionary<string, object>();
                    foreach (Match m in Regex.Matches(rest, "(\\w+)=(\"([^\"]*)\"|(\\S*))"))
                        data[m.Groups[1].Value] = m.Groups[3].Success ? m.Groups[3].Value : m.Groups[4].Value;
                    CrossFirebasePushNotification.Current.RaiseNotification(data);
                    break;
                default:
                    Print($"unknown command: {verb}");
                    break;
            }
        }

        void Answer((Page Page, AlertArguments Args) alert, bool result)
        {
            alerts.Remove(alert);
            alert.Args.SetResult(result);
        }

        static (string Target, string Value) SplitTarget(string rest)
        {
            var space = rest.IndexOf(' ');
            return space < 0 ? (rest, "") : (rest[..space], rest[(space + 1)..]);
        }

        void Tap(string target)
        {
            var rowMatch = Regex.Match(target, @"^row (\d+) (\S+)$");
            if (rowMatch.Success)
            {
                if (Find(rowMatch.Groups[2].Value) is ListView list)
                {
                    var index = int.Parse(rowMatch.Groups[1].Value);
                    var cells = Rows(list);
                    if (index >= cells.Count)
                        Print($"no row {index} in {rowMatch.Groups[2].Value}");
                    else
                        list.NotifyRowTapped(index, cells[index]);
                }
                return;
            }
            var element = Find(target);
            switch (element)
            {
                case null: return;
                case Button button:
                    // Tapping a disabled button prints a line here, where on a phone it does
                    // nothing.
                    if (button.IsEnabled) ((IButtonController)button).SendClicked();
                    else Print($"{target} is not enabled");
                    return;
                case CheckBox check: check.IsChecked = !check.IsChecked; return;
                case RadioButton radio: radio.IsChecked = true; return;
                case ToolbarItem item: ((IMenuItemController)item).Activate(); return;
            }
            for (var e = element; e != null; e = e.Parent)
            {
                if (e is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer tap)
                {
                    tap.SendTapped(view);
                    return;
                }
                if (e is Cell cell && e.Parent is ListView list)
                {
                    list.NotifyRowTapped(Rows(list).IndexOf(cell), cell);
                    return;
                }
            }
            Print($"nothing to tap at {target}");
        }

        /// <summary>The hardware back button, as Android sends it.</summary>
        void Back()
        {
            var app = Application.Current;
            var modal = app.MainPage?.Navigation.ModalStack.LastOrDefault();
            if (modal != null)
            {
                if (!modal.SendBackButtonPressed())
                    app.MainPage.Navigation.PopModalAsync();
                return;
            }
            if (app.MainPage == null || app.MainPage.SendBackButtonPressed())
                return;
            // A page pushed without a NavigationPage sits on the app's own navigation stack.
            var stack = app.MainPage.Navigation.NavigationStack;
            // Where Android would finish the activity on this back press, the app keeps running
            // here and only a line is printed.
            if (!(app.MainPage is NavigationPage) && stack.Count > 0 && stack[^1] != app.MainPage)
                app.MainPage.Navigation.PopAsync();
            else
                Print("[back] the app goes to the background");
        }

        /// <summary>The pages from the top modal page, or MainPage, down to the one shown.</summary>
        List<Page> Chain()
        {
            var chain = new List<Page>();
            var app = Application.Current;
            var page = app?.MainPage?.Navigation.ModalStack.LastOrDefault() ?? app?.MainPage;
            while (page != null && chain.Count < 20)
            {
                chain.Add(page);
                Page next = page switch
                {
                    NavigationPage n => n.CurrentPage,
                    MasterDetailPage m => m.IsPresented ? m.Master : m.Detail,
                    FlyoutPage f => f.IsPresented ? f.Flyout : f.Detail,
                    _ => null
                };
                if (next == null)
                {
                    var stack = page.Navigation.NavigationStack;
                    if (stack.Count > 0 && !chain.Contains(stack[^1]))
                        next = stack[^1];
                }
                page = next;
            }
            return chain;
        }

        Page Current => Chain().LastOrDefault();

        IList<Cell> Rows(ListView list)
        {
            var source = list.ItemsSource;
            if (rows.TryGetValue(list, out var known) && ReferenceEquals(known.Source, source) && known.Cells.Count == (source?.Cast<object>().Count() ?? 0))
                return known.Cells;
            var cells = new List<Cell>();
            foreach (var item in source?.Cast<object>() ?? Enumerable.Empty<object>())
            {
                // Every item gets its cell at once, where Android's list builds cells only for the
                // rows in view.
                var template = list.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, list) : list.ItemTemplate;
                var cell = template?.CreateContent() as Cell ?? new TextCell { Text = item?.ToString() };
                cell.BindingContext = item;
                cell.Parent = list;
                cells.Add(cell);
            }
            rows[list] = (source, cells);
            return cells;
        }

        /// <summary>A visible element of the shown page, or a toolbar item, by x:Name or by the
        /// exact text shown (case-insensitive).</summary>
        Element Find(string target)
        {
            var page = Current;
            if (page == null)
                return null;
            var all = Screen.Visible(page, Rows).Concat(page.ToolbarItems).ToList();
            var found = all.FirstOrDefault(e => string.Equals(e.StyleId, target, StringComparison.OrdinalIgnoreCase))
                ?? all.FirstOrDefault(e => string.Equals(Screen.Shown(e)?.Trim(), target, StringComparison.OrdinalIgnoreCase));
            if (found == null)
                Print($"no {target} on this screen");
            return found;
        }

        /// <summary>The renderer's part for every page in the app: enables it (so its alerts show)
        /// and loads each WebView whose source changed.</summary>
        void Refresh()
        {
            var app = Application.Current;
            if (app?.MainPage == null)
                return;
            var pages = new List<Element> { app.MainPage };
            pages.AddRange(app.MainPage.Navigation.ModalStack);
            pages.AddRange(Chain());
            var seen = new HashSet<Element>();
            void Walk(Element e)
            {
                if (e == null || !seen.Add(e))
                    return;
                if (e is VisualElement v)
                    v.EnablePlatform();
                if (e is WebView web)
                    Load(web);
                foreach (var child in ((IElementController)e).LogicalChildren)
                    Walk(child);
                if (e is ListView list)
                    foreach (var cell in Rows(list)) Walk(cell);
            }
            foreach (var page in pages)
                Walk(page);
        }

        void Load(WebView web)
        {
            var url = Screen.Url(web);
            if (loaded.TryGetValue(web, out var known) && known.Url == url)
                return;
            string text = "";
            if (web.Source is HtmlWebViewSource html)
                text = Screen.HtmlToText(html.Html);
            else if (Uri.TryCreate(url, UriKind.Absolute, out var uri) && uri.Scheme.StartsWith("http"))
            {
                try
                {
                    using var client = new HttpClient();
                    var response = client.GetAsync(Server.Url + uri.PathAndQuery).GetAwaiter().GetResult();
                    text = response.IsSuccessStatusCode
                        ? Screen.HtmlToText(response.Content.ReadAsStringAsync().GetAwaiter().GetResult())
                        : $"(page not found: {(int)response.StatusCode})";
                }
                catch (HttpRequestException ex) { text = "(page not loaded: " + ex.Message + ")"; }
            }
            loaded[web] = (url, text);
            if (url != "")
                ui.Post(_ => web.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, web.Source, url, WebNavigationResult.Success)), null);
        }

        /// <summary>Waits until the UI thread has nothing queued, the server answers no request, and
        /// the async handlers started are done or wait on an alert.</summary>
        void WaitIdle()
        {
            var clock = Stopwatch.StartNew();
            int calm = 0;
            var quietSince = TimeSpan.Zero;
            while (clock.Elapsed < TimeSpan.FromSeconds(30))
            {
                ui.Invoke(Refresh);
                Thread.Sleep(10);
                bool quiet = !ui.IsBusy && Server.InFlight == 0;
                if (!quiet)
                {
                    calm = 0;
                    quietSince = clock.Elapsed;
                    continue;
                }
                bool settled = ui.Operations == 0 || ui.Invoke(() => alerts.Count) > 0;
                if (settled ? ++calm >= 3 : clock.Elapsed - quietSince > TimeSpan.FromSeconds(2))
                    return;
            }
        }

        /// <summary>The screen as plain text.</summary>
        public string Render() => ui.Invoke(() =>
        {
            var page = Current;
            var sb = new StringBuilder();
            if (page == null)
                return "== (no page)\n";
            sb.Append($"== {page.Title} ({page.GetType().Name})");
            if (PhoneState.Loading != null)
                sb.Append($"  [loading: {PhoneState.Loading}]");
            if (screenLock.Locked)
                sb.Append("  [screen capture blocked]");
            sb.AppendLine();
            foreach (var e in Screen.Visible(page, Rows))
            {
                if (e is Cell || e.Parent is Cell || IsInsideList(e))
                    continue;
                var line = Screen.Line(e, Rows, web => loaded.TryGetValue(web, out var l) ? l.Text : "");
                if (line != null && !(e is Label && string.IsNullOrWhiteSpace(Screen.LabelText((Label)e))))
                    sb.AppendLine(line);
            }
            if (page.ToolbarItems.Count > 0)
                sb.AppendLine("Toolbar: " + string.Join(" | ", page.ToolbarItems.Select(t => t.Text)));
            foreach (var (_, args) in alerts)
                sb.AppendLine($"[alert] {args.Title}: {args.Message} [{string.Join(" | ", new[] { args.Accept, args.Cancel }.Where(b => b != null))}]");
            return sb.ToString();
        });

        static bool IsInsideList(Element e)
        {
            for (var p = e.Parent; p != null; p = p.Parent)
                if (p is Cell) return true;
            return false;
        }

        public void Dispose()
        {
            ui.Invoke(() => MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName));
            ui.Stop();
            Server.Dispose();
        }
    }

    static class VisualElementExtensions
    {
        static readonly PropertyInfo Property =
            typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

        /// <summary>Marks an element as shown by a renderer, as Android's does; a page's alerts wait for it.</summary>
        public static void EnablePlatform(this VisualElement v)
        {
            if (!(bool)Property.GetValue(v))
                Property.SetValue(v, true);
        }
    }
}
