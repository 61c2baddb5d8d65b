using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using SolvoRa;
using SolvoRa.Services;
using SolvoRa.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;
using Xunit;

// TopListDataSource.Shared is one static instance.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolvoRa.Tests
{
    public class AppTests
    {
        /// <summary>
        /// Entries come out of entry order, mix CRLF and LF line ends, and entry 3 uses lowercase
        /// keys; the chart test expects them sorted by entry number, with lengths in seconds shown
        /// as 245 → 04:05, 3725 → 01:02:05 and 61 → 01:01.
        /// </summary>
        const string Playlist = "[playlist]\nNumberOfEntries=3\nFile2=http://radio.example/2.mp3\nTitle2=Two\nLength2=3725\n"
            + "Title1=One\r\nFile1=http://radio.example/1.mp3\r\nLength1=245\nfile3=http://radio.example/3.mp3\ntitle3=Three\nlength3=61\n";

        // What the served playlist answers; null answers 404 with an empty body.
        static string served;

        static AppTests()
        {
            global::Phone.Phone.Install();

            // Binding to port 0 lets the system pick a free port; the probe is stopped so that
            // HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            var listener = new HttpListener();
            // The + prefix matches any host name, so proxied requests for radio.example are
            // accepted.
            listener.Prefixes.Add($"http://+:{port}/");
            listener.Start();
            HttpClient.DefaultProxy = new WebProxy($"http://127.0.0.1:{port}");
            Task.Run(async () =>
            {
                while (true)
                {
                    // `served` is read anew for each request, so changing it between loads changes
                    // what the next load gets; null gives a 404 with an empty body.
                    var context = await listener.GetContextAsync();
                    var body = Encoding.UTF8.GetBytes(served ?? "");
                    context.Response.StatusCode = served == null ? 404 : 200;
                    context.Response.OutputStream.Write(body);
                    context.Response.Close();
                }
            });
        }

        /// <summary>
        /// Takes the first descendant of type T, matched by StyleId when a name is given; First
        /// throws when nothing matches.
        /// </summary>
        static T Find<T>(Element page, string name = null) where T : Element
            => page.Descendants().OfType<T>().First(e => name == null || e.StyleId == name);

        static void Tap(Page page, string name)
        {
            var image = Find<Image>(page, name);
            // Single throws if the image has no tap recognizer or has more than one.
            image.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(image);
        }

        // A new app, with the chart's one shared list as empty as at the program's start.
        static MasterPage Start()
        {
            // Shared is static, so without this the rows from an earlier test would still be
            // there.
            TopListDataSource.Shared.Items.Clear();
            return (MasterPage)new App().MainPage;
        }

        // The chart page, appeared and loaded with what is served.
        static ItemsPage Chart(Page chart)
        {
            chart.SendAppearing();
            // Polls for up to 10 s; if the load has not finished by then, the assert fails, so the
            // test never reads a half-loaded list.
            Assert.True(SpinWait.SpinUntil(() => !((ItemsViewModel)chart.BindingContext).IsBusy, 10000));
            return (ItemsPage)chart;
        }

        [Fact]
        public void StartShowsTheLiveChartAndAboutPagesInACarousel()
        {
            var master = Start();
            Assert.Equal(new[] { typeof(LivePage), typeof(ItemsPage), typeof(AboutPage) }, master.Children.Select(c => c.GetType()));
        }

        [Fact]
        public void ChartLoadsThePlaylistInEntryOrderAndLoadsAgainAfterAnEmptyLoad()
        {
            served = null;
            var chart = Chart(Start().Children[1]);
            // The first load got a 404, so the list stays empty.
            Assert.Empty(TopListDataSource.Shared.Items);

            served = Playlist;
            // Disappearing first makes the next SendAppearing a fresh appearance, which is what
            // triggers the second load.
            chart.SendDisappearing();
            Chart(chart);
            var rows = Find<ListView>(chart).ItemsSource.Cast<TopListItem>()
                .Select(i => $"{i.Url} {i.Title} {i.LengthFormatted}");
            Assert.Equal(new[]
            {
                "http://radio.example/1.mp3 One 04:05",
                "http://radio.example/2.mp3 Two 01:02:05",
                "http://radio.example/3.mp3 Three 01:01",
            }, rows);
        }

        [Fact]
        public void SelectingAChartRowPlaysItAndSelectingItAgainPausesIt()
        {
            served = Playlist;
            var list = Find<ListView>(Chart(Start().Children[1]));
            var items = TopListDataSource.Shared.Items;
            // Set by hand, so that the check below shows that selecting another row clears it.
            items[0].IsPlaying = true;

            list.SelectedItem = items[1];
            Assert.Equal((items[1].Url, true), (global::Phone.Phone.Player.Url, global::Phone.Phone.Player.Playing));
            Assert.Equal(new[] { false, true, false }, items.Select(i => i.IsPlaying));
            // The page resets the selection to null after handling it. Because of that, setting
            // the same item again below counts as a change and reaches the handler.
            Assert.Null(list.SelectedItem);

            list.SelectedItem = items[1];
            Assert.False(global::Phone.Phone.Player.Playing);
            Assert.False(items[1].IsPlaying);
        }

        [Fact]
        public void LiveButtonPlaysAndPausesTheStreamAndAChartTrackStopsIt()
        {
            served = Playlist;
            var master = Start();
            var list = Find<ListView>(Chart(master.Children[1]));
            var live = master.Children[0];
            var stream = (TopListItem)live.BindingContext;

            Find<Button>(live).SendClicked();
            Assert.Equal(("http://radio.example/live", true), (global::Phone.Phone.Player.Url, global::Phone.Phone.Player.Playing));
            Find<Button>(live).SendClicked();
            Assert.False(global::Phone.Phone.Player.Playing);

            // Live plays again, so the selection below must switch the player to the track and
            // clear the stream's playing mark.
            Find<Button>(live).SendClicked();
            list.SelectedItem = TopListDataSource.Shared.Items[0];
            Assert.False(stream.IsPlaying);
            Assert.Equal(TopListDataSource.Shared.Items[0].Url, global::Phone.Phone.Player.Url);
        }

        [Fact]
        public void ArrowsPageThroughTheCarouselStoppingAtTheFirstAndWrappingFromTheLast()
        {
            var master = Start();
            var chart = master.Children[1];
            master.CurrentPage = chart;
            Tap(chart, "navRight");
            Assert.Same(master.Children[2], master.CurrentPage);

            master.CurrentPage = chart;
            Tap(chart, "navLeft");
            Assert.Same(master.Children[0], master.CurrentPage);

            // PageLeft on the first page stays there, while PageRight on the last page wraps to
            // the first.
            master.PageLeft();
            Assert.Same(master.Children[0], master.CurrentPage);
            master.CurrentPage = master.Children[2];
            master.PageRight();
            Assert.Same(master.Children[0], master.CurrentPage);

            // With no children, both calls leave CurrentPage null and do not throw.
            var empty = new CarouselPage();
            empty.PageLeft();
            empty.PageRight();
            Assert.Null(empty.CurrentPage);
        }

        [Fact]
        public void AboutButtonOpensThePlatformPageInTheBrowser()
        {
            Find<Button>(Start().Children[2]).SendClicked();
            Assert.Equal(new Uri("https://xamarin.com/platform"), global::Phone.Phone.Platform.Opened);
        }

        [Fact]
        public void MainPageHoldsBrowseAndAboutTabsAndTakesTheSelectedTabsTitle()
        {
            var tabs = new MainPage();
            Assert.Equal(new[] { "Browse", "About" }, tabs.Children.Select(c => c.Title));
            Assert.Equal("Browse", tabs.Title);
            // The tabbed page's title follows the selected tab.
            tabs.CurrentPage = tabs.Children[1];
            Assert.Equal("About", tabs.Title);
        }

        [Fact]
        public async Task ImageResourceNeedsASourceAndGivesThatResource()
        {
            // With no Source set, the markup extension throws instead of giving a value.
            Assert.Throws<XamlParseException>(() => new ImageResourceExtension().ProvideValue(new XamlServiceProvider()));

            var image = Find<Image>(new ItemsPage(), "navLeft");
            using var stream = await ((IStreamImageSource)image.Source).GetStreamAsync();
            var png = new byte[4];
            // ReadExactly throws if the stream has fewer than 4 bytes; Latin1 maps each byte to
            // one char, so the 0x89 byte compares as '\x89' in the PNG signature.
            stream.ReadExactly(png);
            Assert.Equal("\x89PNG", Encoding.Latin1.GetString(png));
        }

        class Probe : BaseViewModel
        {
            /// <summary>
            /// Starts as "a", so Set("a") below is an equal value.
            /// </summary>
            string name = "a";
            public bool Set(string value, Action onChanged) => SetProperty(ref name, value, "Name", onChanged);
        }

        [Fact]
        public void SetPropertyIgnoresAnEqualValue()
        {
            var probe = new Probe();
            var events = 0;
            var changes = 0;
            probe.PropertyChanged += (s, e) => events++;

            // An equal value returns false, raises no PropertyChanged and skips the callback.
            Assert.False(probe.Set("a", () => changes++));
            Assert.Equal((0, 0), (events, changes));
            // A new value returns true, raises one event and runs the callback once.
            Assert.True(probe.Set("b", () => changes++));
            Assert.Equal((1, 1), (events, changes));
        }
    }
}
