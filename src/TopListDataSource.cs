/*
 * Downloads a playlist in INI-style text form, with File, Title and Length entries that carry a
 * numeric position, and exposes it as one shared observable collection of items. Each line is
 * matched by a regular expression, and entries with the same position are merged into a single
 * item. The items are published in ascending position order once parsing is complete. IsPlaying is
 * the only item property that raises change notifications, and MarkAllNonPlaying resets it on
 * every item.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System;
using System.Net.Http;

namespace SolvoRa
{
    /// <summary>
    /// One playlist entry: stream URL, title and preformatted length, filled in after construction
    /// by the parser.
    /// </summary>
    public class TopListItem : System.ComponentModel.INotifyPropertyChanged
    {
        public string Url { get; set; }
        public string Title { get; set; }
        public string LengthFormatted { get; set; }
        public bool Live { get; set; }

        /// <summary>
        /// Unlike the plain auto-properties, IsPlaying notifies listeners, so list rows bound to it
        /// update when playback state changes.
        /// </summary>
        bool isPlaying;
        public bool IsPlaying
        {
            get { return isPlaying; }
            set { SetProperty(ref isPlaying, value); }
        }


        protected bool SetProperty<T>(ref T backingStore, T value,
            [System.Runtime.CompilerServices.CallerMemberName]string propertyName = "",
            Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }
#region INotifyPropertyChanged
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion

    }

    public class TopListDataSource
    {
        /// <summary>
        /// Single process-wide instance that the items view model reads its collection from.
        /// </summary>
        public static TopListDataSource Shared = new TopListDataSource();

        public ObservableCollection<TopListItem> Items = new ObservableCollection<TopListItem>();

        public void MarkAllNonPlaying()
        {
            foreach (TopListItem i in Items)
                i.IsPlaying = false;
        }

        public async Task GetItemsAsync()
        {
            try
            {
                // The list is cleared before the download, so any failure before the final loop
                // leaves it empty.
                Items.Clear();
                // Keyed by the number after the entry name, so "File3" and "Title3" fill the same
                // item.
                var playlist = new Dictionary<int, TopListItem>();

                using(HttpClient httpClient = new HttpClient())
                {
                    var playlistResponse = await httpClient.GetAsync("http://radio.example/top20.pls");
                    var playlistContents = await playlistResponse.Content.ReadAsByteArrayAsync();
                    string playlistText = Encoding.UTF8.GetString(playlistContents);

                    // Splitting on both CR and LF leaves empty strings between CRLF pairs; these
                    // fail the pattern and are skipped.
                    foreach (var line in playlistText.Split(new char[] { '\n', '\r' }))
                    {
                        // For example, "title12=Song" gives type "title", pos "12" and value
                        // "Song"; matching ignores case.
                        var match = Regex.Match(line, @"^(?<type>File|Length|Title)(?<pos>[\d]+)=(?<value>.*)$", RegexOptions.Multiline | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                        // A digit run too large for int fails TryParse, and that line is dropped.
                        if (match.Success && int.TryParse(match.Groups["pos"].Value, out var pos))
                        {
                            var value = match.Groups["value"].Value;
                            var type = match.Groups["type"].Value;

                            if (!playlist.TryGetValue(pos, out var item))
                            {
                                item = new TopListItem();
                                playlist.Add(pos, item);
                            }

                            // The type is normalized to title case, so "FILE" becomes "file" and
                            // then "File", which matches the case labels.
                            switch (System.Globalization.CultureInfo.InvariantCulture.TextInfo.ToTitleCase(type.ToLowerInvariant()))
                            {
                                case "File":
                                    item.Url = value;
                                    break;
                                case "Title":
                                    item.Title = value;
                                    break;
                                case "Length":
                                    // A non-numeric length leaves length at 0, which formats as
                                    // "00:00".
                                    int.TryParse(value, out var length);
                                    var time = TimeSpan.FromSeconds(length);
                                    // Hours are shown only from one hour up: 245 seconds gives
                                    // "04:05", while 3725 seconds gives "01:02:05".
                                    item.LengthFormatted = time.ToString(time.TotalHours >= 1 ? @"hh\:mm\:ss" : @"mm\:ss");
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }

                // Items are added in numeric order, so position 10 follows 9 rather than 1.
                foreach (var item in playlist.OrderBy(i => i.Key).Select(i => i.Value))
                    Items.Add(item);

            }
            catch (Exception)
            {
            }
        }
    }
}
