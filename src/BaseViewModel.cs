/*
 * Base view model that raises PropertyChanged for its IsBusy and Title properties through a shared
 * SetProperty helper that derived view models can also call. Each setter passes through
 * SetProperty, which raises the event only when the value actually changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace SolvoRa
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        bool isBusy = false;
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }

        string title = string.Empty;
        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        /// <summary>
        /// The CallerMemberName attribute fills propertyName with the calling property's name, so
        /// the setters pass nothing. The optional onChanged callback runs after the new value is
        /// stored and before listeners are notified.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value,
            [CallerMemberName]string propertyName = "",
            Action onChanged = null)
        {
            // Assigning an equal value, for example setting Title to "About" twice, returns false
            // without raising the event.
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // The handler is copied to a local before the null check, so listeners detaching in
            // between cannot null it out before the call.
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
