/*
 * Fills one shared Videos collection either with a channel's playlist or with search results from
 * the video API at App.BrightCoveApiUrl. GetKanaalVideos and SearchVideos both clear the list
 * before the request so the view empties at once, clear it again when a reply arrives, then add
 * the parsed videos. Errors of any kind are caught and sent on MessagingCenter under "Exception".
 */
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Net;
using Fenrito.TV.App.Models;
using Xamarin.Forms;

namespace Fenrito.TV.App.ViewModels
{
    public class SearchResultPageViewModel: BaseViewModel
    {
        public ObservableCollection<Video> Videos;

        public SearchResultPageViewModel()
        {
            Videos = new ObservableCollection<Video>();
        }

        /// <summary>
        /// A null channel does nothing. The channel's ID is sent as the playlist id with
        /// page_size=9 and page_number=0, asking for only the first page of nine videos, which are
        /// added in the order the reply lists them.
        /// </summary>
        public async System.Threading.Tasks.Task GetKanaalVideos(Kanaal p_Kanaal)
        {
            try
            {
                if (p_Kanaal != null)
                {
                    // Emptied before the request, so after a non-OK reply or a failure the list
                    // stays empty.
                    Videos.Clear();

                    var request = (HttpWebRequest)HttpWebRequest.Create(new Uri($"{App.BrightCoveApiUrl}?command=find_playlist_by_id&playlist_id={p_Kanaal.ID}&playlist_fields=videos&page_size=9&page_number=0&video_fields=id%2Cname%2CthumbnailURL%2CvideoStillURL%2CshortDescription%2Crenditions&media_delivery=http&token={ App.BrightCoveServiceToken }"));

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
                                // Again on arrival, so an overlapping load's videos are dropped.
                                Videos.Clear();
                                foreach (var video in root.Videos)
                                {
                                    Videos.Add(video);
                                }
                            }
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
        /// Null or empty phrases are ignored and leave Videos untouched. The phrase is escaped with
        /// Uri.EscapeDataString and placed after search_text%3A, the encoded colon, so "rugby
        /// final" becomes search_text%3Arugby%20final.
        /// </summary>
        public async System.Threading.Tasks.Task SearchVideos(string p_SearchPhrase)
        {
            try
            {
                if (!string.IsNullOrEmpty(p_SearchPhrase))
                {
                    // Emptied before the request, so a non-OK reply or a failure leaves no results
                    // showing.
                    Videos.Clear();

                    var request = (HttpWebRequest)HttpWebRequest.Create(new Uri($"{App.BrightCoveApiUrl}?command=search_videos&all=search_text%3A{Uri.EscapeDataString(p_SearchPhrase)}&&video_fields=id%2Cname%2CthumbnailURL%2CvideoStillURL%2CshortDescription%2ClinkURL&media_delivery=http&token={ App.BrightCoveServiceToken }"));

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
                                // Search replies are read as SearchResults, whose videos come from
                                // Items rather than the playlist's Videos.
                                var root = JsonConvert.DeserializeObject<SearchResults>(responseData);
                                // Again on arrival, so an overlapping search's videos are dropped.
                                Videos.Clear();
                                foreach (var video in root.Items)
                                {
                                    Videos.Add(video);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessagingCenter.Send(ex, "Exception");
            }
        }
    }
}
