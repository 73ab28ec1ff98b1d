/*
 * Defines a search event delegate and its argument type, which carries the search phrase fixed
 * when the arguments are created.
 */
using Fenrito.TV.App.Models;
using Fenrito.TV.App.Controls;

namespace Fenrito.TV.App.Controls
{
    public delegate void SearchEventHandler(object source, SearchEventArgs e);

    public class SearchEventArgs : System.EventArgs
    {
        public SearchEventArgs(string p_SearchPhrase)
        {
            SearchPhrase = p_SearchPhrase;
        }

        public string SearchPhrase { get; private set; }
    }
}
