using Xamarin.Forms;

namespace SolvoRa
{
    public class MainPage : TabbedPage
    {
        public MainPage()
        {
            // Only iOS wraps the pages in NavigationPage and sets tab icons.
            Page page, secondPage = null;

            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    page = new NavigationPage(new Views.ItemsPage()) { Title = "Browse" };
                    secondPage = new NavigationPage(new AboutPage()) { Title = "About" };
                    page.Icon = "tab_feed.png";
                    secondPage.Icon = "tab_about.png";
                    break;
                default:
                    page = new Views.ItemsPage
                    {
                        Title = "Browse",
                    };
                    secondPage = new AboutPage
                    {
                        Title = "About",
                    };
                    break;
            };

            Children.Add(page);
            Children.Add(secondPage);

            // The tabbed page's title mirrors the selected child's title.
            Title = Children[0].Title;
        }

        protected override void OnCurrentPageChanged()
        {
            base.OnCurrentPageChanged();
            // Falls back to empty when no page is selected.
            Title = CurrentPage?.Title ?? string.Empty;
        }
    }
}
