/*
 * Plays one video in a web view by loading an HTML page that embeds a player object, with the
 * video ID spliced into its parameters. The constructor stores the ID, builds the web view and a
 * context menu whose single item opens a form for that video, and then subscribes to the
 * application-pause message. Each pause reloads the HTML, and OnParentSet drops the subscription
 * once the page is removed.
 */
using System;
using Xamarin.Forms;
using Fenrito.TV.App.Controls;
using Fenrito.TV.App.ViewModels;
using System.Collections.Generic;
using Newtonsoft.Json;
using Fenrito.TV.App;
using XLabs;
using XLabs.Ioc;
using System.Web;
using XLabs.Platform.Device;
using Xamarin;
using Fenrito.TV.App.Models;
using Fenrito.TV.App.Services;

namespace Fenrito.TV.App.Views
{
    class VideoViewingPage : BaseView<POCViewModel>
    {
        string _videoID;

        public VideoViewingPage(string p_VideoID)
        {
            ClearSearch();

            _videoID = p_VideoID;
            // Must follow the ID assignment, because the web view and its HTML are built from
            // _videoID. It must also precede the subscription, because that handler uses _webView.
            InitializeComponent();

            MessagingCenter.Subscribe<string>(this, "ApplicationPaused", (s) => { LoadWebViewHtml(); });
        }

        /// <summary>
        /// A closed video page stops reloading its player on pause, and is let go.
        /// </summary>
        protected override void OnParentSet()
        {
            base.OnParentSet();
            if (Parent == null)
                MessagingCenter.Unsubscribe<string>(this, "ApplicationPaused");
        }

        /// <summary>
        /// Stays null until InitializeComponent runs, so LoadWebViewHtml cannot be called before
        /// then.
        /// </summary>
        TVWebView _webView;

        protected override void InitializeComponent()
        {
            _webView = new TVWebView { VideoID = _videoID };

            LoadWebViewHtml();

            SetContent(_webView);

            SetContextMenu(GetBaseContextMenu(new List<ContextMenuItem>
            {
                new ContextMenuItem
                {
                    Image = new TVImage(this){ Source = "fenrito_med" },
                    Label = new TVLabel
                    {
                        Text = "Toet",
                        GestureRecognizers =
                        {
                            new TapGestureRecognizer
                            {
                                Command = new Command(() => ShowToetForm(_videoID))
                            }
                        }
                    }
                }
            }));
        }

        void LoadWebViewHtml()
        {
            const string Html = @"<style>body { margin: 0; padding: 0; }video::-webkit-media-controls-fullscreen-button { display: none; }@media all and (orientation:landscape) { .BrightcoveExperience { height: 100%; height: 100vh; } }</style><script language=""JavaScript"" type=""text/javascript"" src=""http://admin.brightcove.com/js/BrightcoveExperiences.js""></script><object id=""myExperience"" class=""BrightcoveExperience""><param name=""bgcolor"" value=""#000000"" /><param name=""playerID"" value=""YOUR_PLAYER_ID"" /><param name=""playerKey"" value=""YOUR_PLAYER_KEY"" /><param name=""isVid"" value=""true"" /><param name=""isUI"" value=""true"" /><param name=""videoID"" value=""";
            const string HtmlEnd = @""" /><param name=""dynamicStreaming"" value=""true"" /></object>";

            // For ID 123, the markup contains value="123" /> and is followed by the dynamic
            // streaming parameter and the closing object tag.
            _webView.Source = new HtmlWebViewSource { Html = Html + _videoID + HtmlEnd };
        }
    }
}
