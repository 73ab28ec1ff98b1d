/*
 * VideoRootNode and SearchResults each wrap a list of Video. Each Video carries an ID, a name and
 * description, image URLs, its Rendition list, and publish and creation dates held as long
 * numbers. Preserve keeps every member through linking.
 */
using Android.Runtime;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Fenrito.TV.App.Models
{
    [Preserve(AllMembers = true)]
    public class VideoRootNode
    {
        public List<Video> Videos { get; set; }
    }
    [Preserve(AllMembers = true)]
    public class SearchResults
    {
        public List<Video> Items { get; set; }

    }
    [Preserve(AllMembers = true)]
    public class Video
    {
        public string ID { get; set; }
        public string ThumbnailURL { get; set; }
        public string VideoStillURL { get; set; }
        public string ShortDescription { get; set; }
        public string Name { get; set; }
        public List<Rendition> Renditions { get; set; }
        public long PublishedDate { get; set; }
        public long CreationDate { get; set; }
    }
}
