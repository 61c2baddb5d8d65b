/*
 * Code-behind for the About content page; it only loads its XAML.
 */
using Xamarin.Forms;

namespace SolvoRa
{
    public partial class AboutPage : ContentPage
    {
        public AboutPage()
        {
            InitializeComponent();
        }
    }
}
