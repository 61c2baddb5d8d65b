// Stand-in phone: does the host platform's part for the shared SolvoRa code, so that the app runs
// here. It installs the phone's services, shows App.MainPage, and takes typed lines as touches.
// It is not part of the app.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using SolvoRa;
using SolvoRa.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    public static class Phone
    {
        public static readonly PlatformServices Platform = new PlatformServices();
        public static readonly Player Player = new Player();

        /// <summary>Installs the phone's services; call before creating the App.</summary>
        public static void Install()
        {
            Device.PlatformServices = Platform;
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResources());
            DependencyService.RegisterSingleton<IAudioPlayer>(Player);
        }

        public static void Main()
        {
            Install();
            var app = new App();
            var shown = Current(app);
            if (app.MainPage is CarouselPage carousel)
                carousel.CurrentPageChanged += (s, e) =>
                {
                    shown.SendDisappearing();
                    shown = carousel.CurrentPage;
                    shown.SendAppearing();
                };
            app.MainPage.SendAppearing();
            Print(Current(app));

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var words = line.Trim().Split(' ', 2);
                var page = Current(app);
                var list = page.Descendants().OfType<ListView>().FirstOrDefault();
                var arg = words.Length > 1 ? words[1] : "";
                Console.WriteLine("> " + line.Trim());
                switch (words[0])
                {
                    case "page":
                        var pages = (CarouselPage)app.MainPage;
                        pages.CurrentPage = pages.Children[int.Parse(arg)];
                        break;
                    case "tap":
                        var element = page.Descendants().OfType<View>().FirstOrDefault(v => v.StyleId == arg || Text(v) == arg);
                        if (element is Button button)
                            button.SendClicked();
                        else
                            foreach (var tap in element?.GestureRecognizers.OfType<TapGestureRecognizer>() ?? Enumerable.Empty<TapGestureRecognizer>())
                                tap.SendTapped(element);
                        break;
                    case "select":
                        list?.NotifyRowTapped(int.Parse(arg), null);
                        break;
                    case "refresh":
                        list?.BeginRefresh();
                        break;
                }
                Print(Current(app));
            }
        }

        static Page Current(App app) => app.MainPage is CarouselPage c ? c.CurrentPage : app.MainPage;

        static string Text(Element e) => (e as Label)?.Text ?? (e as Button)?.Text;

        static string Shown(Element e) => string.Join("  ", e.Descendants().OfType<View>()
            .Where(v => v.IsVisible && Text(v) != null).Select(Text));

        static void Print(Page page)
        {
            var list = page.Descendants().OfType<ListView>().FirstOrDefault();
            for (var i = 0; i < 500 && list != null && list.IsRefreshing; i++)
                Thread.Sleep(20);

            Console.WriteLine($"[{page.GetType().Name}] {Shown(page)}");
            if (list != null)
                foreach (var (cell, row) in list.TemplatedItems.Select((c, i) => (c, i)))
                    Console.WriteLine($"  {row}: {Shown((Element)((ViewCell)cell).View)}");
        }
    }

    /// <summary>The phone's audio player: prints what it plays and pauses.</summary>
    public class Player : IAudioPlayer
    {
        public string Url { get; private set; }
        public bool Playing { get; private set; }

        public void Play(string url)
        {
            Url = url;
            Playing = true;
            Console.WriteLine("player: plays " + url);
        }

        public void Pause()
        {
            Playing = false;
            Console.WriteLine("player: paused " + Url);
        }
    }

    public class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>Ticks every 15 ms, one tick at a time, as a phone's UI thread does.</summary>
    class TimerTicker : Ticker
    {
        Timer timer;
        protected override void EnableTimer() => timer = new Timer(_ => { lock (this) SendSignals(); }, null, 15, 15);
        protected override void DisableTimer() => timer?.Dispose();
    }

    /// <summary>Main-thread work runs in place; the browser prints and keeps the address it opens.</summary>
    public class PlatformServices : IPlatformServices
    {
        public Uri Opened { get; private set; }

        public bool IsInvokeRequired => false;
        public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;
        public string RuntimePlatform => "Phone";
        /// <summary>
        /// Runs the action at once, on the calling thread, before this call returns; a phone
        /// platform instead queues it to run later on the UI thread.
        /// </summary>
        public void BeginInvokeOnMainThread(Action action) => action();
        public Ticker CreateTicker() => new TimerTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        /// <summary>
        /// Every named size gives 14, and all three arguments are ignored; on a phone platform the
        /// result depends on the size that is asked for.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
        /// <summary>
        /// Every view measures as an empty SizeRequest, whatever the constraints, where a phone
        /// platform measures the native control.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();

        public void OpenUriAction(Uri uri)
        {
            Opened = uri;
            Console.WriteLine("browser: opens " + uri);
        }

        public string GetHash(string input) => throw new NotSupportedException();
        public string GetMD5Hash(string input) => throw new NotSupportedException();
        public Color GetNamedColor(string name) => throw new NotSupportedException();
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void QuitApplication() => throw new NotSupportedException();
        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
    }
}
