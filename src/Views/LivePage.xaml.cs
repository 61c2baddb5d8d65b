using System;
using SolvoRa.Services;
using Xamarin.Forms;

namespace SolvoRa.Views
{
    /// <summary>
    /// The live stream, and the one place that starts and pauses the phone's player.
    /// </summary>
    public partial class LivePage : ContentPage
    {
        TopListItem live = new TopListItem { Live = true, Title = "Live", Url = "http://radio.example/live" };

        public LivePage()
        {
            InitializeComponent();

            BindingContext = live;
        }

        void OnPlayClicked(object sender, EventArgs e)
        {
            PlayerPlayPause(live);
        }

        /// <summary>
        /// Pauses the item when it is playing; otherwise marks every other track non-playing and
        /// plays it.
        /// </summary>
        public void PlayerPlayPause(TopListItem item)
        {
            var player = DependencyService.Get<IAudioPlayer>();

            if (item.IsPlaying)
            {
                player.Pause();
                item.IsPlaying = false;
                return;
            }

            TopListDataSource.Shared.MarkAllNonPlaying();
            live.IsPlaying = false;

            player.Play(item.Url);
            item.IsPlaying = true;
        }
    }
}
