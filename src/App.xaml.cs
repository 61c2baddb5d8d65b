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
                // A XAML load failure is reported, and startup continues with the main page.
                InitializeComponent();
            }
            catch (Exception x)
            {
                Console.WriteLine(x);
            }

            MainPage = new MasterPage();
        }
    }
}
