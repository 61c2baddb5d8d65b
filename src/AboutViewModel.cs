/*
 * View model for the About page that sets its title and exposes a command opening a fixed web
 * address.
 */
using System;
using System.Windows.Input;

using Xamarin.Forms;

namespace SolvoRa
{
    public class AboutViewModel : BaseViewModel
    {
        public AboutViewModel()
        {
            Title = "About";

            OpenWebCommand = new Command(() => Device.OpenUri(new Uri("https://xamarin.com/platform")));
        }

        public ICommand OpenWebCommand { get; }
    }
}
