/*
 * Builds a search box from a text entry and a tappable magnifier icon layered over a white rounded
 * background, and turns input into two events: each change of the entry's text goes through
 * Changed to OnChange, and a tap on the icon goes through Searched to OnSearch with the text at
 * that moment.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Fenrito.TV.App.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using XLabs.Ioc;

namespace Fenrito.TV.App.Controls
{
    internal class TVSearchEntry : Grid
    {

        public event ChangeEventHandler OnChange;
        public event SearchEventHandler OnSearch;

        private TVEntry _entry;

        public string Text
        {
            get { return _entry.Text; }
            set { _entry.Text = value; }
        }

        public TVSearchEntry()
        {
            _entry = new TVEntry
            {
                Placeholder = "Snuffel ...",
            };
            _entry.TextChanged += _entry_TextChanged;

            // Background and search row share cell (0,0); the row is added later, so it is drawn
            // over the white box.
            Children.Add(new RoundedBoxView() { Color = Color.White }, 0, 1, 0, 1);

            var searchRow = new Grid
            {
                Padding = new Thickness(1, 2, 8, 2),
                ColumnDefinitions = new ColumnDefinitionCollection()
                {
                    new ColumnDefinition() {  Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition() {  Width = GridLength.Auto }
                }
            };
            // The star-sized column takes whatever width the auto-sized icon column leaves.
            searchRow.Children.Add(_entry, 0, 1, 0, 1);
            searchRow.Children.Add(new Image()
            {
                Source = "magnify",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            }, 1, 2, 0, 1);
            // Added after the icon in the same column, this clear box sits on top of it and
            // receives the taps.
            searchRow.Children.Add(new BoxView()
            {
                Color = Color.Transparent,
                GestureRecognizers = {
                    new TapGestureRecognizer()
                    {
                        Command = new Command(() =>
                        {
                            Searched(_entry.Text);
                        })
                    }
                },
            }, 1, 2, 0, 1);
            Children.Add(searchRow, 0, 1, 0, 1);
        }

        void _entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            Changed(_entry.Text);
        }

        /// <summary>
        /// Public, so callers can raise OnChange directly; with no subscribers nothing is sent.
        /// </summary>
        public void Changed(string p_Text)
        {
            if (OnChange != null)
                OnChange(this, new ChangeEventArgs(p_Text));
        }

        public void Searched(string p_SearchPhrase)
        {
            if (OnSearch != null)
                OnSearch(this, new SearchEventArgs(p_SearchPhrase));
        }
    }
}
