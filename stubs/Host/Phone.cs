// Stand-in for the phone: does what a platform head does for the shared app (Forms platform
// services, the app's platform services, alerts answered, pages shown), with no screen.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MelbeTor.Helpers;
using MelbeTor.Interfaces;
using Plugin.Settings;
using SQLite.Net.Interop;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace MelbeTor.Host
{
    public static class Phone
    {
        static readonly MainLoop loop = new MainLoop();

        /// <summary>Folder of the database and settings files.</summary>
        public static string DataFolder { get; private set; }

        /// <summary>What the user answers to the next alerts and action sheets (null: accept / first choice).</summary>
        public static Queue<string> Answers { get; } = new Queue<string>();

        /// <summary>Everything shown to the user besides pages: alerts, toasts, opened addresses.</summary>
        public static List<string> Shown { get; } = new List<string>();

        public static int Registrations { get; internal set; }

        /// <summary>
        /// Sets up the phone's part: platform services, the app's services and the data folder.
        /// Call once per process; tests call it again to switch to a fresh data folder.
        /// </summary>
        public static void SetUp(string dataFolder)
        {
            DataFolder = dataFolder;
            Directory.CreateDirectory(dataFolder);
            CrossSettings.FilePath = Path.Combine(dataFolder, "settings.json");
            var url = Environment.GetEnvironmentVariable("MELBETOR_URL");
            if (!string.IsNullOrEmpty(url))
            {
                Constant.UrlGeneralService = url.EndsWith("/") ? url : url + "/";
            }
            loop.Clear();
            if (loop.Thread != null)
            {
                return;
            }
            loop.Thread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(loop);
            Device.PlatformServices = new PlatformServices(loop);
            Device.Info = new ScreenInfo();
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResources());
            DependencyService.RegisterSingleton<IConfig>(new Config());
            DependencyService.RegisterSingleton<IRegisterDevice>(new RegisterDevice());
            DependencyService.RegisterSingleton<ILocalize>(new Localize());
            DependencyService.RegisterSingleton<IMessage>(new Message());
            MessagingCenter.Subscribe<Page, AlertArguments>(loop, Page.AlertSignalName, (page, alert) =>
            {
                // A real device waits for the user's tap. Here the alert is answered at once: the
                // answer is taken from Answers, or else is the accept button, or else cancel when
                // there is none.
                var answer = Answers.Count > 0 ? Answers.Dequeue() : alert.Accept ?? alert.Cancel;
                Print($"[alerta] {alert.Title}: {alert.Message} -> {answer}");
                alert.SetResult(answer != null && answer == alert.Accept);
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(loop, Page.ActionSheetSignalName, (page, sheet) =>
            {
                var answer = Answers.Count > 0 ? Answers.Dequeue() : sheet.Buttons.FirstOrDefault() ?? sheet.Cancel;
                Print($"[opciones] {sheet.Title}: {string.Join(" / ", sheet.Buttons)} -> {answer}");
                sheet.SetResult(answer);
            });
        }

        /// <summary>Starts the app as a phone does and shows its pages from then on.</summary>
        public static App Start()
        {
            SynchronizationContext.SetSynchronizationContext(loop);
            var app = new App();
            app.DescendantAdded += (sender, e) => Show(e.Element as Page);
            app.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                {
                    Show(app.MainPage);
                }
            };
            Show(app.MainPage);
            return app;
        }

        /// <summary>
        /// Runs the app's queued work on this thread until nothing has happened for the quiet
        /// time, or the limit has passed.
        /// </summary>
        public static void Settle(int quietMilliseconds = 3500, int limitSeconds = 60)
        {
            SynchronizationContext.SetSynchronizationContext(loop);
            loop.Run(TimeSpan.FromMilliseconds(quietMilliseconds), TimeSpan.FromSeconds(limitSeconds));
        }

        /// <summary>Runs an action on the app's thread, then settles.</summary>
        public static void Do(Action action, int quietMilliseconds = 3500)
        {
            loop.Post(_ => action(), null);
            Settle(quietMilliseconds);
        }

        /// <summary>The page the user sees: the top of the navigation inside the root page.</summary>
        public static Page CurrentPage(Page page = null)
        {
            page = page ?? Application.Current?.MainPage;
            switch (page)
            {
                case FlyoutPage flyout: return CurrentPage(flyout.Detail);
                case NavigationPage navigation: return CurrentPage(navigation.CurrentPage);
                case MultiPage<Page> tabs when tabs.CurrentPage != null: return CurrentPage(tabs.CurrentPage);
                default: return page;
            }
        }

        /// <summary>The type, title and texts of a page.</summary>
        public static string Describe(Page page)
        {
            var texts = new List<string>();
            Collect(page, texts);
            return $"{page.GetType().Name} \"{page.Title}\"\n  " + string.Join("\n  ", texts.Where(t => !string.IsNullOrWhiteSpace(t)).Distinct());
        }

        static void Collect(Element element, List<string> texts)
        {
            switch (element)
            {
                case Label label: texts.Add(label.Text); break;
                case Button button: texts.Add($"[{button.Text}]"); break;
                case Entry entry: texts.Add($"<{entry.Placeholder}: {entry.Text}>"); break;
                case ListView list when list.ItemsSource != null:
                    foreach (var item in list.ItemsSource)
                    {
                        if (item is System.Collections.IEnumerable group && !(item is string))
                        {
                            foreach (var child in group) texts.Add("- " + ItemText(child));
                        }
                        else
                        {
                            texts.Add("- " + ItemText(item));
                        }
                    }
                    break;
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                Collect(child, texts);
            }
        }

        static string ItemText(object item)
        {
            var names = new[] { "Title", "EventName", "Name", "CompleteNames", "Description", "Column1" };
            foreach (var name in names)
            {
                var value = item?.GetType().GetProperty(name)?.GetValue(item);
                if (value is Models.Menu menu) return string.Join(" | ", new[] { menu, ((Models.MenuThreeColumns)item).Column2, ((Models.MenuThreeColumns)item).Column3 }.Where(m => m != null).Select(m => m.Title));
                if (value != null) return value.ToString();
            }
            return item?.ToString();
        }

        static void Show(Page page)
        {
            if (page == null)
            {
                return;
            }
            ((IVisualElementController)page).IsPlatformEnabled = true;
            foreach (var child in ((IElementController)page).LogicalChildren.OfType<Page>())
            {
                Show(child);
            }
            if (page is NavigationPage navigation)
            {
                // As on a phone, the page covered by a push disappears, and the page uncovered by a pop appears again.
                navigation.Pushed += (sender, e) => Appear(e.Page, navigation.Navigation.NavigationStack.Reverse().Skip(1).FirstOrDefault());
                navigation.Popped += (sender, e) => Appear(navigation.CurrentPage, e.Page);
            }
            if (page == Application.Current?.MainPage)
            {
                Appear(page);
            }
        }

        static void Appear(Page page, Page hidden = null)
        {
            loop.Post(_ =>
            {
                ((IPageController)hidden)?.SendDisappearing();
                ((IPageController)page).SendAppearing();
            }, null);
        }

        internal static void Print(string text)
        {
            lock (Shown)
            {
                Shown.Add(text);
            }
            Console.WriteLine(text);
        }
    }

    /// <summary>The app's main thread: work posted to it runs when the loop is run.</summary>
    class MainLoop : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback, object)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        public Thread Thread { get; set; }

        public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));

        public override void Send(SendOrPostCallback d, object state) => d(state);

        public void Clear()
        {
            while (queue.TryTake(out _))
            {
            }
        }

        public void Run(TimeSpan quiet, TimeSpan limit)
        {
            Thread = Thread.CurrentThread;
            var end = DateTime.UtcNow + limit;
            while (DateTime.UtcNow < end && queue.TryTake(out var work, quiet))
            {
                work.Item1(work.Item2);
            }
        }
    }

    class PlatformServices : IPlatformServices
    {
        readonly MainLoop loop;

        public PlatformServices(MainLoop loop) { this.loop = loop; }

        public bool IsInvokeRequired => Thread.CurrentThread != loop.Thread;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        /// <summary>
        /// The theme is always Light and the platform always Android, whatever machine runs this.
        /// On a device, both come from the operating system.
        /// </summary>
        public string RuntimePlatform => Device.Android;
        public void BeginInvokeOnMainThread(Action action) => loop.Post(_ => action(), null);
        /// <summary>
        /// This ticker never ticks, unlike a device's ticker, which drives animation frames.
        /// </summary>
        public Ticker CreateTicker() => new NoTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
        public Color GetNamedColor(string name) => Color.Default;
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            => size switch { NamedSize.Micro => 10, NamedSize.Small => 12, NamedSize.Medium => 16, NamedSize.Large => 20, _ => 14 };
        /// <summary>
        /// Every view measures 100 by 20, whereas a platform measures the native control.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 20));
        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => await new HttpClient().GetStreamAsync(uri, cancellationToken);
        /// <summary>
        /// This throws NotSupportedException where a platform returns the app's isolated storage.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void OpenUriAction(Uri uri) => Phone.Print($"[abre] {uri}");
        public void QuitApplication() { }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => loop.Post(__ =>
            {
                if (!callback())
                {
                    timer.Dispose();
                }
            }, null), null, interval, interval);
        }

        class NoTicker : Ticker
        {
            protected override void DisableTimer() { }
            protected override void EnableTimer() { }
        }
    }

    class ScreenInfo : DeviceInfo
    {
        /// <summary>
        /// The screen size and scaling factor are fixed, not read from hardware.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    class Config : IConfig
    {
        public string DirectoryDB => Phone.DataFolder;
        public ISQLitePlatform Platform { get; } = new SQLite.Net.Interop.SQLitePlatform();
    }

    class RegisterDevice : IRegisterDevice
    {
        void IRegisterDevice.RegisterDevice()
        {
            Phone.Registrations++;
            Phone.Print("[registro] dispositivo registrado");
        }
    }

    class Localize : ILocalize
    {
        /// <summary>
        /// The culture is always Spanish, unlike a device, which reports the user's language.
        /// </summary>
        public CultureInfo GetCurrentCultureInfo() => new CultureInfo("es");
        public void SetLocale(CultureInfo ci) => CultureInfo.CurrentUICulture = ci;
    }

    class Message : IMessage
    {
        /// <summary>
        /// Toasts are printed rather than shown, and long and short ones are treated alike.
        /// </summary>
        public void LongAlert(string message) => Phone.Print($"[aviso] {message}");
        public void ShortAlert(string message) => Phone.Print($"[aviso] {message}");
    }
}
