/*
 * Tabbed page with a browse tab and an about tab, whose own title follows the selected tab.
 */
using Xamarin.Forms;

namespace SolvoRa
{
    public class MainPage : TabbedPage
    {
        public MainPage()
        {
            // Only aboutPage gets the null initializer, but both variables are assigned in every
            // switch branch before use.
            Page itemsPage, aboutPage = null;

            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    // On iOS each tab is wrapped in a NavigationPage, and the tab gets its own
                    // title and icon.
                    itemsPage = new NavigationPage(new Views.ItemsPage()) { Title = "Browse" };
                    aboutPage = new NavigationPage(new AboutPage()) { Title = "About" };
                    itemsPage.Icon = "tab_feed.png";
                    aboutPage.Icon = "tab_about.png";
                    break;
                default:
                    itemsPage = new Views.ItemsPage
                    {
                        Title = "Browse",
                    };
                    aboutPage = new AboutPage
                    {
                        Title = "About",
                    };
                    break;
            }

            Children.Add(itemsPage);
            Children.Add(aboutPage);

            // The title starts as the first tab's title, "Browse", until the selection changes.
            Title = Children[0].Title;
        }

        protected override void OnCurrentPageChanged()
        {
            base.OnCurrentPageChanged();
            // If no page is current, the title becomes an empty string rather than null.
            Title = CurrentPage?.Title ?? string.Empty;
        }
    }
}
