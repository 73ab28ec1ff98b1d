/*
 * Holds one page of channels for a tabbed view; HomePageViewModel.FetchKanale fills Items with up
 * to five channels per page.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Fenrito.TV.App.Models;
using Xamarin.Forms;

namespace Fenrito.TV.App.ViewModels
{
    public class KanaleViewModel: BaseViewModel, Controls.ITabProvider
    {
        public KanaleViewModel() { }

        public List<Kanaal> Items { get; set; }

        public string Title { get; set; }

        public Color Background { get; set; }

        public string ImageSource { get; set; }
    }
}
