/*
 * Flat set of settable properties: text, repost and reply IDs, user ID and IP address, image and
 * video URLs, and a promoted flag, all kept through linking.
 */
using Android.Runtime;

namespace Fenrito.TV.App.Models
{
    [Preserve(AllMembers = true)]
    public class NewToetRequestBody
    {
        public string Text { get; set; }

        public string RePostId { get; set; }

        public string ReplyToId { get; set; }

        public string UserId { get; set; }

        public string ImageUrl { get; set; }

        public string VideoUrl { get; set; }

        public string VideoThumbnailUrl { get; set; }

        public string UserIPAddress { get; set; }

        public bool IsPromoted { get; set; }
    }
}
