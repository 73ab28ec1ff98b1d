/*
 * Holds one page of featured videos for a tabbed view; HomePageViewModel fills Videos with up to
 * three entries per page.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Fenrito.TV.App.Models;
using Xamarin.Forms;

namespace Fenrito.TV.App.ViewModels
{
    public class GewildeVideosViewModel: BaseViewModel, Controls.ITabProvider
    {
        public GewildeVideosViewModel()
        {
        }

        public List<Video> Videos { get; set; }

        public string Title { get; set; }

        public Color Background { get; set; }

        public string ImageSource { get; set; }
    }
}
