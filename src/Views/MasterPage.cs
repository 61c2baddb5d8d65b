using Xamarin.Forms;

namespace SolvoRa.Views
{
    /// <summary>
    /// The app's main page: a carousel of the live stream, the chart and About. ItemsPage expects
    /// the LivePage first.
    /// </summary>
    public class MasterPage : CarouselPage
    {
        public MasterPage()
        {
            Children.Add(new LivePage());
            Children.Add(new ItemsPage());
            Children.Add(new AboutPage());
        }
    }
}
