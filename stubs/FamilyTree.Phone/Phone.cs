// Stand-in for the phone that hosts the app (the Android/iOS platform project): it starts the
// app, shows its pages (Appearing/Disappearing), draws them as text, turns commands into what a
// finger does, shows alerts and answers them, and supplies the device services. Program.Main
// drives it from standard input; tests drive the same class in-process.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using FamilyTree.Server;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FamilyTree.Phone
{
    public sealed class Phone : IDisposable
    {
        readonly UiContext ui = new UiContext();
        readonly bool ownsBackend;
        readonly Action<string> output;
        readonly Queue<AlertArguments> alerts = new Queue<AlertArguments>();
        List<Page> shown = new List<Page>();
        Page mainPage;

        /// <summary>The folder printed and shared files go to (FAMILYTREE_OUT, else a temp folder).</summary>
        public static string OutputFolder => Folder("FAMILYTREE_OUT", Path.Combine(Path.GetTempPath(), "FamilyTree-out"));

        /// <summary>The app's own folder on the phone (FAMILYTREE_HOME, else under the user's local data).</summary>
        public static string HomeFolder => Folder("FAMILYTREE_HOME",
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FamilyTree"));

        static string Folder(string setting, string fallback)
        {
            var folder = Environment.GetEnvironmentVariable(setting);
            return Directory.CreateDirectory(string.IsNullOrEmpty(folder) ? fallback : folder).FullName;
        }

        Phone(Backend backend, Action<string> output)
        {
            this.output = output;
            var api = Environment.GetEnvironmentVariable("FAMILYTREE_API");
            if (string.IsNullOrEmpty(api) && backend == null)
            {
                backend = Backend.Start("http://127.0.0.1:0");
                ownsBackend = true;
            }
            Backend = backend;
            var url = (string.IsNullOrEmpty(api) ? backend.Url : api).TrimEnd('/');
            Constants.RestUrl = (url.EndsWith("/api") ? url : url + "/api") + "/";
            Constants.developmentMode = Environment.GetEnvironmentVariable("FAMILYTREE_DEV") == "1";
        }

        /// <summary>The in-process backend stand-in, or null when FAMILYTREE_API names one.</summary>
        public Backend Backend { get; }
        public App App { get; private set; }
        /// <summary>Everything the phone said besides the screen: alerts, prints, shares, opened links, errors.</summary>
        public List<string> Lines { get; } = new List<string>();
        /// <summary>The alert waiting for an answer, if any.</summary>
        public AlertArguments Alert => alerts.Count > 0 ? alerts.Peek() : null;
        /// <summary>The pages on the screen: the top modal page, else MainPage, with the pages inside them.</summary>
        public IReadOnlyList<Page> ShownPages => shown;

        /// <summary>Starts the app on a phone; without a backend (and FAMILYTREE_API unset) the stand-in starts one.</summary>
        public static Phone Start(Backend backend = null, Action<string> output = null)
        {
            var phone = new Phone(backend, output);
            phone.Launch();
            return phone;
        }

        /// <summary>Starts the app anew on this phone, as after the app's process was ended.</summary>
        public void Launch()
        {
            foreach (var property in typeof(LoginUser).GetProperties(BindingFlags.Public | BindingFlags.Static))
                property.SetValue(null, property.PropertyType.IsValueType ? Activator.CreateInstance(property.PropertyType) : null);
            typeof(MessagingCenter).GetMethod("ClearSubscribers", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);

            Device.PlatformServices = new PlatformServices(ui, uri => Say($"OPEN {uri}"));
            Device.Info = new PhoneDeviceInfo();
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResources());
            DependencyService.RegisterSingleton<IDeserializer>(new PropertiesFile(HomeFolder));
            DependencyService.RegisterSingleton<IPrintService>(new PrintService(this));
            DependencyService.RegisterSingleton<IShare>(new ShareService(this));
            DependencyService.RegisterSingleton<ISocialLogin>(new SocialLogin());
            Xamarin.Essentials.DeviceInfo.Platform = Xamarin.Essentials.DevicePlatform.Android;
            Xamarin.Essentials.Share.Sheet = request =>
            {
                Say($"SHARE \"{request.Title}\" \"\" {request.File?.FullPath}");
                return Task.CompletedTask;
            };
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) =>
            {
                alerts.Enqueue(alert);
                Say(AlertLine(alert));
            });

            shown = new List<Page>();
            mainPage = null;
            alerts.Clear();
            OnUi(() =>
            {
                App = new App();
                App.SendStart();
            });
        }

        public void Say(string line)
        {
            Lines.Add(line);
            output?.Invoke(line);
        }

        /// <summary>Runs the action on the UI thread, then everything it set going, until the app is idle.</summary>
        public void OnUi(Action action)
        {
            ui.Post(_ => action(), null);
            Settle();
        }

        /// <summary>
        /// Runs the UI queue until the app is idle (nothing queued, no async handler running) or an
        /// alert waits for its answer, showing and hiding pages as the app changes them.
        /// </summary>
        public void Settle()
        {
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(ui);
            ui.Thread = Thread.CurrentThread;
            var deadline = DateTime.UtcNow.AddSeconds(60);
            try
            {
                while (true)
                {
                    if (ui.TryTake(out var action, alerts.Count > 0 ? 200 : ui.Idle ? 0 : 20))
                    {
                        try { action(); }
                        catch (Exception e) { Say($"ERROR {e.GetType().Name}: {e.Message}"); }
                        continue;
                    }
                    if ((ui.Idle || alerts.Count > 0) && !ShowPages())
                        return;
                    if (DateTime.UtcNow > deadline)
                        throw new TimeoutException("The app did not become idle within a minute.");
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        /// <summary>Sends Disappearing to pages no longer shown and Appearing to new ones; false when nothing changed.</summary>
        bool ShowPages()
        {
            if (App?.MainPage != mainPage)
            {
                // A new MainPage replaces the whole screen, modal pages included, as on a phone.
                mainPage = App.MainPage;
                while (App.NavigationProxy.ModalStack.Count > 0)
                    App.NavigationProxy.PopModalAsync(false);
            }
            var now = Chain(App?.NavigationProxy.ModalStack.LastOrDefault() ?? App?.MainPage).ToList();
            if (now.SequenceEqual(shown))
                return false;
            var before = shown;
            shown = now;
            foreach (var page in before.Except(now).Reverse())
                page.SendDisappearing();
            foreach (var page in now.Except(before))
            {
                page.IsPlatformEnabled = true;
                page.SendAppearing();
            }
            return true;
        }

        static IEnumerable<Page> Chain(Page page)
        {
            if (page == null)
                return Enumerable.Empty<Page>();
            var inner = page is NavigationPage navigation ? Chain(navigation.CurrentPage)
                : page is MasterDetailPage masterDetail ? Chain(masterDetail.Master).Concat(Chain(masterDetail.Detail))
                : Enumerable.Empty<Page>();
            return new[] { page }.Concat(inner);
        }

        #region Screen

        /// <summary>The pages on the screen, one line for each visible control, in layout order.</summary>
        public string Screen()
        {
            var screen = new StringBuilder();
            foreach (var page in shown.Where(p => !(p is NavigationPage || p is MasterDetailPage)))
            {
                screen.AppendLine($"== {page.GetType().Name} \"{page.Title}\"");
                int row = -1;
                foreach (var (element, elementRow) in Controls(page))
                {
                    if (elementRow != row && elementRow >= 0)
                        screen.AppendLine($"  [row {elementRow}]");
                    row = elementRow;
                    var line = Describe(element);
                    if (line != null)
                        screen.AppendLine($"  {element.GetType().Name} {NameOf(element) ?? "-"} {line}");
                }
            }
            if (Alert != null)
                screen.AppendLine(AlertLine(Alert));
            return screen.ToString();
        }

        static string AlertLine(AlertArguments alert) =>
            $"ALERT \"{alert.Title}\" \"{alert.Message}\" [{alert.Accept}] [{alert.Cancel}]";

        /// <summary>The visible elements under the page, in layout order, each with its list row (-1 outside lists).</summary>
        public static IEnumerable<(Element element, int row)> Controls(Element element, int row = -1)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                yield break;
            yield return (element, row);
            IEnumerable<(Element, int)> inner;
            if (element is ListView list)
            {
                inner = list.Header is Element header ? Controls(header, row) : Enumerable.Empty<(Element, int)>();
                for (int i = 0; i < list.TemplatedItems.Count; i++)
                    if (list.TemplatedItems[i] is ViewCell cell)
                        inner = inner.Concat(Controls(cell.View, i));
            }
            else
            {
                var children = ((IElementController)element).LogicalChildren.AsEnumerable();
                if (element is Grid)
                    children = children.OrderBy(Grid.GetRow).ThenBy(Grid.GetColumn);
                inner = children.SelectMany(child => Controls(child, row));
            }
            foreach (var item in inner)
                yield return item;
        }

        static string Describe(Element element)
        {
            switch (element)
            {
                case Label label: return label.Text;
                case Entry entry: return $"\"{entry.Text}\" ({entry.Placeholder})";
                case Editor editor: return $"\"{editor.Text}\" ({editor.Placeholder})";
                case Button button: return button.Text + (button.CommandParameter == null ? "" : $" [{button.CommandParameter}]");
                case Picker picker: return $"{picker.Title} [{string.Join("|", picker.Items)}] {picker.SelectedIndex}";
                case DatePicker date: return date.Date.ToString("yyyy-MM-dd");
                case Image image: return image.Source == null ? "none" : ImageBytes(image.Source) is int bytes ? $"{bytes} bytes" : "failed";
                case ActivityIndicator indicator: return indicator.IsRunning ? "running" : "stopped";
                default: return null;
            }
        }

        /// <summary>The byte count a stream image source loads; null when it fails.</summary>
        public static int? ImageBytes(ImageSource source)
        {
            try
            {
                if (source is FileImageSource file)
                    return File.Exists(file.File) ? (int)new FileInfo(file.File).Length : (int?)null;
                using (var stream = ((StreamImageSource)source).Stream(CancellationToken.None).GetAwaiter().GetResult())
                    return MediaPlugin.ReadFully(stream).Length;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>The element's x:Name, from the nearest name scope that knows it.</summary>
        public static string NameOf(object element, Element within = null)
        {
            for (Element scope = within ?? (Element)element; scope != null; scope = scope.Parent)
                if (NameScope.GetNameScope(scope) is NameScope names
                    && ((Dictionary<object, string>)NamesField.GetValue(names)).TryGetValue(element, out var name))
                    return name;
            return null;
        }

        static readonly FieldInfo NamesField = typeof(NameScope).GetField("_values", BindingFlags.NonPublic | BindingFlags.Instance);

        #endregion

        #region Commands

        /// <summary>
        /// The first visible element on the screen named so (x:Name, else an entry's placeholder or a
        /// picker's title, else a label's or button's text); with N given, the one in list row N,
        /// else the N-th (from 0, in screen order) of those outside lists.
        /// </summary>
        public T Find<T>(string name, int row = -1) where T : Element
        {
            var named = shown.SelectMany(page => Controls(page))
                .Where(c => c.element is T e && (NameOf(e) == name
                    || (e as View)?.GestureRecognizers.Any(g => NameOf(g, e) == name) == true
                    || (e as Entry)?.Placeholder == name || (e as Editor)?.Placeholder == name || (e as Picker)?.Title == name
                    || (e as Label)?.Text == name || (e as Button)?.Text == name)).ToList();
            return (T)(named.FirstOrDefault(c => row < 0 || c.row == row).element
                    ?? named.Where(c => c.row < 0).Skip(row).FirstOrDefault().element)
                ?? throw new ArgumentException($"Nothing named {name} is on the screen.");
        }

        /// <summary>Does what the command says, as a finger would, and waits until the app is idle.</summary>
        public void Do(string command)
        {
            var words = Words(command);
            if (words.Count == 0)
                return;
            int row = words.Count > 2 && int.TryParse(words.Last(), out int last) ? last : -1;
            switch (words[0])
            {
                case "type":
                    OnUi(() =>
                    {
                        var input = Find<InputView>(words[1]);
                        input.Text = string.Join(" ", words.Skip(2));
                    });
                    break;
                case "tap":
                    OnUi(() =>
                    {
                        var view = Find<View>(words[1], row);
                        if (!(view is Button) && !view.GestureRecognizers.Any())
                            view = Covering(view) ?? view;
                        if (view is Button button)
                            button.SendClicked();
                        else
                            view.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(view);
                    });
                    break;
                case "pick":
                    OnUi(() => Find<Picker>(words[1]).SelectedIndex = int.Parse(words[2]));
                    break;
                case "date":
                    OnUi(() => Find<DatePicker>(words[1]).Date = DateTime.ParseExact(words[2], "yyyy-MM-dd", CultureInfo.InvariantCulture));
                    break;
                case "select":
                    OnUi(() =>
                    {
                        var list = Find<ListView>(words[1]);
                        list.SelectedItem = list.TemplatedItems[int.Parse(words[2])].BindingContext;
                    });
                    break;
                case "back":
                    OnUi(() =>
                    {
                        var top = shown.LastOrDefault(p => !(p is NavigationPage || p is MasterDetailPage));
                        if (top?.SendBackButtonPressed() != true && App.NavigationProxy.ModalStack.Count > 0)
                            App.MainPage.Navigation.PopModalAsync();
                    });
                    break;
                case "yes":
                case "no":
                    Answer(words[0] == "yes");
                    break;
                default:
                    throw new ArgumentException($"Unknown command {words[0]}.");
            }
        }

        /// <summary>
        /// The button laid over the element (in a later child of a Grid, in a cell that overlaps
        /// the element's), which a finger on the element taps.
        /// </summary>
        static Button Covering(View view)
        {
            for (; view.Parent is View parent; view = parent)
                if (parent is Grid grid)
                    foreach (var sibling in grid.Children.SkipWhile(c => c != view).Skip(1).Where(c => Overlap(c, view)))
                        if (Controls(sibling).Select(c => c.element).OfType<Button>().FirstOrDefault() is Button button)
                            return button;
            return null;
        }

        static bool Overlap(View a, View b) =>
            Grid.GetRow(a) < Grid.GetRow(b) + Grid.GetRowSpan(b) && Grid.GetRow(b) < Grid.GetRow(a) + Grid.GetRowSpan(a)
            && Grid.GetColumn(a) < Grid.GetColumn(b) + Grid.GetColumnSpan(b) && Grid.GetColumn(b) < Grid.GetColumn(a) + Grid.GetColumnSpan(a);

        /// <summary>Answers the waiting alert: yes taps its accept button, no its cancel button.</summary>
        public void Answer(bool accept)
        {
            var alert = alerts.Count > 0 ? alerts.Dequeue() : throw new InvalidOperationException("No alert waits for an answer.");
            OnUi(() => alert.SetResult(accept && alert.Accept != null));
        }

        /// <summary>Splits a command into words; "double quotes" keep spaces inside one word.</summary>
        static List<string> Words(string command)
        {
            var words = new List<string>();
            foreach (System.Text.RegularExpressions.Match match in System.Text.RegularExpressions.Regex.Matches(command, "\"([^\"]*)\"|(\\S+)"))
                words.Add(match.Groups[1].Success ? match.Groups[1].Value : match.Groups[2].Value);
            return words;
        }

        #endregion

        public void Dispose()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            if (ownsBackend)
                Backend.App.StopAsync().GetAwaiter().GetResult();
        }
    }
}
