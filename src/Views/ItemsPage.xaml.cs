/*
 * Code-behind for the playlist page. It binds an ItemsViewModel, starts the playlist download the
 * first time the page appears while the list is empty, and runs an endless pulsing animation on
 * the left and right navigation arrows. Tapping an arrow moves the parent carousel one page.
 * Tapping a song hands it to the first child of the parent page for play or pause.
 */
using System;
using SolvoRa.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoRa.Views
{
    public partial class ItemsPage : ContentPage
    {
        ItemsViewModel viewModel;

        public ItemsPage()
        {
            InitializeComponent();

            BindingContext = viewModel = new ItemsViewModel();

            var fade = false;
            var length = 1500f;

            // Ticks every 15 ms (1500/100) over a 1500 ms cycle, changing opacity by 0.01 per
            // tick. The finished callback flips the direction each cycle, and the repeat callback
            // returning true keeps it running.
            this.Animate("navigation", x =>
            {
                if (fade)
                    navRight.Opacity += 0.01;
                else
                    navRight.Opacity -= 0.01;

                // The left arrow copies the right arrow's opacity, so both pulse together.
                navLeft.Opacity = navRight.Opacity;

            }, (uint)(length/100), (uint)length, null, (d,b) => fade = !fade, () => true);
        }

        void navLeftTapped(object sender, EventArgs e)
        {
            // Requires this page's parent to be a CarouselPage.
            CarouselPage topCarousel = this.Parent as CarouselPage;
            topCarousel.PageLeft();
        }

        void navRightTapped(object sender, EventArgs e)
        {
            CarouselPage topCarousel = this.Parent as CarouselPage;
            topCarousel.PageRight();
        }

        void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
        {
            var item = args.SelectedItem as TopListItem;
            if (item == null)
                return;
     
            // Requires the parent to be a MasterPage whose first child is a LivePage.
            MasterPage masterPg = this.Parent as MasterPage;
            LivePage liveTab = masterPg.Children[0] as LivePage;

            liveTab.PlayerPlayPause(item);
                 
            // Clearing the selection lets the same song be tapped again; it raises this handler
            // with null, which the check above ignores.
            ItemsListView.SelectedItem = null;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The collection is shared, so the page loads only while it is empty, for example on
            // first display or after a failed download.
            if (viewModel.Items.Count == 0)
                viewModel.LoadItemsCommand.Execute(null);
        }
    }
}
