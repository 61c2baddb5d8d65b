using System;
using SolvoRa.Services;
using SolvoRa.Views;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoRa
{
    public partial class App : Application
    {
        public App()
        {
            try
            {
                // A XAML load failure is ignored, so startup continues with the main page.
                InitializeComponent();
            }
            catch (Exception x)
            {
            }

            MainPage = new MasterPage();
        }
    }
}
