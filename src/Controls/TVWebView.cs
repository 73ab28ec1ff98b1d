/*
 * Web view for video playback that carries a video ID and produces an HTML page embedding a player
 * for it. GetVideoHtml fills the ID into fixed markup, so VideoID must be set before that call.
 * The template field itself is never changed, so repeated calls with different IDs each start from
 * the same text.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Fenrito.TV.App.Controls;
using XLabs.Platform.Device;
using XF = Xamarin.Forms;

namespace Fenrito.TV.App.Controls
{
    internal class TVWebView : XF.WebView
    {

        public XF.StackLayout FullScreenContainer
        {
            get;set;
        }

        public string VideoID { get; set; }

        /// <summary>
        /// Returns the player markup with this view's VideoID as the player's videoID param.
        /// </summary>
        public string GetVideoHtml()
        {
            // Replaces every occurrence of the videoID token; a null VideoID removes the token,
            // leaving the param with an empty value.
            return _html.Replace("YOUR_VIDEO_ID", VideoID);
        }

        /// <summary>
        /// The page has a black, margin-free body with scrolling hidden, and stretches the player
        /// object to the full viewport height in both orientations.
        /// </summary>
        private string _html =
            @"<!DOCTYPE HTML PUBLIC ""-//W3C//DTD XHTML 1.0 Strict//EN"" ""http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd""><html xmlns=""http://www.w3.org/1999/xhtml"">" +
            @"<head><title>fenritoTV</title><meta name=""robots"" content=""index,follow,noarchive"" />" +
            @"<style type=""text/css"">body {background-color: #000000;margin: 0px;padding: 0px;overflow: hidden;}" +
            @"@media all and (orientation:landscape) { .BrightcoveExperience { height: 100%; height: 100vh; } }" +
            @"@media all and (orientation:portrait)  { .BrightcoveExperience { height: 100%; height: 100vh; } }" +
            @"</style></head>" +
            @"<body><div style=""display:none""></div><script language=""JavaScript"" type=""text/javascript"" src=""http://admin.brightcove.com/js/BrightcoveExperiences.js""></script>" +
            @"<object id=""fenritoTV"" class=""BrightcoveExperience""><param name=""bgcolor"" value=""#000000"" /><param name=""playerID"" value=""YOUR_PLAYER_ID"" /><param name=""playerKey"" value=""YOUR_PLAYER_KEY"" /><param name=""isVid"" value=""true"" /><param name=""isUI"" value=""true"" /><param name=""videoID"" value=""YOUR_VIDEO_ID"" /><param name=""dynamicStreaming"" value=""true"" /></object></body></html>";
    }
}
