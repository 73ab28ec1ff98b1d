/*
 * Loads the featured playlist from the video API at App.BrightCoveApiUrl and a fixed list of
 * channels, then splits each list into pages of view models for the home screen.
 * FetchGewildeVideos fills GewildeVideos, sorts it by published date and calls
 * LoadGewildeVideosPages, while FetchKanale builds Kanale itself and pages it in place. Setting
 * either Pages property also moves its CurrentPage to the first page, so views bound to
 * CurrentPage follow each reload. Failures in the video fetch are sent on MessagingCenter under
 * "Exception" instead of being thrown.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Fenrito.TV.App.Models;
using Xamarin.Forms;

namespace Fenrito.TV.App.ViewModels
{
    public class HomePageViewModel: BaseViewModel
    {
        private IEnumerable<GewildeVideosViewModel> _gewildeVideosPages;
        private GewildeVideosViewModel _gewildeVideosCurrentPage;

        private IEnumerable<KanaleViewModel> _kanalePages;
        private KanaleViewModel _kanaleCurrentPage;

        public ObservableCollection<Video> GewildeVideos; // gets populated from FetchGewildeVideos()

        /// <summary>
        /// FetchKanale assigns a new collection here, so anything holding the instance made in the
        /// constructor won't see the channels.
        /// </summary>
        public ObservableCollection<Kanaal> Kanale; // get populated from FetchKanale()

        public IEnumerable<GewildeVideosViewModel> GewildeVideosPages
        {
            get
            {
                return _gewildeVideosPages; 
            }
            set
            {
                // The value must not be null, since FirstOrDefault throws on a null sequence; an
                // empty one makes the current page null.
                SetObservableProperty(ref _gewildeVideosPages, value);
                GewildeVideosCurrentPage = GewildeVideosPages.FirstOrDefault();
            }
        }

        public GewildeVideosViewModel GewildeVideosCurrentPage
        {
            get
            {
                return _gewildeVideosCurrentPage;
            }
            set
            {
                SetObservableProperty(ref _gewildeVideosCurrentPage, value);
            }
        }

        public IEnumerable<KanaleViewModel> KanalePages
        {
            get
            {
                return _kanalePages;
            }
            set
            {
                SetObservableProperty(ref _kanalePages, value);
                KanaleCurrentPage = KanalePages.FirstOrDefault();
            }
        }

        public KanaleViewModel KanaleCurrentPage
        {
            get
            {
                return _kanaleCurrentPage;
            }
            set
            {
                SetObservableProperty(ref _kanaleCurrentPage, value);
            }
        }

        // max number of items per page
        private int _gewildeVideosPerPage = 3;
        private int _kanalePerPage = 5;

        public HomePageViewModel()
        {
            GewildeVideos = new ObservableCollection<Video>();

            Kanale = new ObservableCollection<Kanaal>();
        }

        /// <summary>
        /// Cuts GewildeVideos into consecutive pages of _gewildeVideosPerPage items: 7 videos give
        /// Ceiling(7/3) = 3 pages of 3, 3 and 1, the last from GetRange(6, 1). With no videos no
        /// page is built and the current page becomes null.
        /// </summary>
        private void LoadGewildeVideosPages()
        {
            var pages = new List<GewildeVideosViewModel>();

            for (var i = 0.0; i < Math.Ceiling(GewildeVideos.Count / (double)_gewildeVideosPerPage); i++)
            {
                var pageItemCount = _gewildeVideosPerPage;

                // Only the last page can be short, so its count shrinks to what remains and
                // GetRange stays in bounds.
                if (GewildeVideos.Count - (Convert.ToInt32(i) * _gewildeVideosPerPage) < pageItemCount)
                {
                    pageItemCount = GewildeVideos.Count - (Convert.ToInt32(i) * _gewildeVideosPerPage);
                }

                pages.Add(new GewildeVideosViewModel()
                {
                    Videos = GewildeVideos.ToList().GetRange(Convert.ToInt32(i) * _gewildeVideosPerPage, pageItemCount)
                });
            }
            GewildeVideosPages = pages;
            GewildeVideosCurrentPage = GewildeVideosPages.FirstOrDefault();
        }

        /// <summary>
        /// Requests playlist App.FeaturePlaylistID with only the listed video fields, then replaces
        /// GewildeVideos with its videos in ascending PublishedDate order and rebuilds the pages. A
        /// reply other than OK changes nothing; any exception, including a null Videos list in the
        /// reply, is caught and sent on MessagingCenter.
        /// </summary>
        public async Task FetchGewildeVideos()
        {
            try
            {
                var request = (HttpWebRequest)HttpWebRequest.Create(new Uri($"{App.BrightCoveApiUrl}?command=find_playlist_by_id&playlist_id={App.FeaturePlaylistID}&playlist_fields=videos&video_fields=id%2Cname%2CthumbnailURL%2CvideoStillURL%2CpublishedDate%2CcreationDate&media_delivery=http&token={ App.BrightCoveServiceToken }"));

                request.ContentType = "application/json";
                request.Method = "GET";

                using (var response = await request.GetResponseAsync())
                {
                    if (((HttpWebResponse)response).StatusCode == HttpStatusCode.OK)
                    {
                        using (var stream = response.GetResponseStream())
                        using (var reader = new StreamReader(stream))
                        {
                            var responseData = reader.ReadToEnd();
                            var root = JsonConvert.DeserializeObject<VideoRootNode>(responseData);
                            // Cleared only after a reply has been parsed, so a failed request
                            // keeps the previous videos.
                            GewildeVideos.Clear();
                            foreach (var video in from v in root.Videos orderby v.PublishedDate select v)
                            {
                                GewildeVideos.Add(video);
                            }
                            LoadGewildeVideosPages();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessagingCenter.Send(ex, "Exception");
            }
        }

        /// <summary>
        /// Builds the fixed channel list, whose IDs SearchResultPageViewModel.GetKanaalVideos sends
        /// as playlist ids, and pages it five per page. For these six channels Ceiling(6/5) = 2:
        /// page 0 gets count 5 because 6 - 1 &lt; 5 is false, giving GetRange(0, 5); page 1 gets
        /// 10, which 6 - 1 &lt; 10 cuts to 6 - 5 = 1, giving GetRange(5, 1).
        /// </summary>
        public void FetchKanale()
        {
            Kanale = new ObservableCollection<Kanaal>()
            {
                new Kanaal(){ID = "4143333810001", Name = "Sport", Image = new Image(){ Source = "sport" }},
                new Kanaal(){ID = "4262085452001", Name = "Kortfilms", Image = new Image(){ Source = "flieks" }},
                new Kanaal(){ID = "4262085453001", Name = "Musiek", Image = new Image(){ Source = "musiek" }},
                new Kanaal(){ID = "4262085454001", Name = "Kinders", Image = new Image(){ Source = "kinders" }},
                new Kanaal(){ID = "4262085455001", Name = "Grapkas", Image = new Image(){ Source = "komedie" }},
                new Kanaal(){ID = "4268395648001", Name = "Wild", Image = new Image(){ Source = "wild" }}
            };

            var pages = new List<KanaleViewModel>();

            for (var i = 0.0; i < Math.Ceiling(Kanale.Count / (double)_kanalePerPage); i++)
            {
                var pageItemCount = (Convert.ToInt32(i) * _kanalePerPage) + _kanalePerPage;

                if (Kanale.Count - 1 < pageItemCount)
                {
                    pageItemCount = Kanale.Count - (Convert.ToInt32(i) * _kanalePerPage);
                }

                pages.Add(new KanaleViewModel()
                {
                    Items = Kanale.ToList().GetRange(Convert.ToInt32(i) * _kanalePerPage, pageItemCount)
                });
            }
            KanalePages = pages;
            // First throws on an empty sequence, but the six entries above guarantee at least one
            // page.
            KanaleCurrentPage = KanalePages.First();
        }
    }
}
