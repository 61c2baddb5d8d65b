/*
 * View model for the items list that exposes the shared playlist collection and a command that
 * refreshes it through the shared data source.
 */
using System;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace SolvoRa
{
    public class ItemsViewModel : BaseViewModel
    {
        public ObservableCollection<TopListItem> Items
        {
            get { return TopListDataSource.Shared.Items; }
        }
        public Command LoadItemsCommand { get; set; }

        public ItemsViewModel()
        {
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
        }

        async Task ExecuteLoadItemsCommand()
        {
            // IsBusy acts as a re-entry guard, so repeated executions while a download is running
            // are ignored.
            if (IsBusy)
                return;

            IsBusy = true;

            await TopListDataSource.Shared.GetItemsAsync();

            IsBusy = false;
        }
    }
}
