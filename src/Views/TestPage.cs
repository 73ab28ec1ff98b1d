/*
 * Shows a single video view as the whole page content and stops its playback whenever the page
 * disappears.
 */
using System;
using Xamarin.Forms;
using Fenrito.TV.App.Controls;
using Fenrito.TV.App.ViewModels;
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
    class TestPage : BaseView<HomePageViewModel>
    {
        VideoView _videoView = new VideoView();

        public TestPage()
        {
            Content = _videoView;
            // Subscribed in the constructor, so every instance stops its video once it leaves the
            // screen.
            Disappearing += TestPage_Disappearing;
        }

        void TestPage_Disappearing(object sender, EventArgs e)
        {
            _videoView.Stop();
        }

        /// <summary>
        /// Left empty because the content is assigned directly in the constructor.
        /// </summary>
        protected override void InitializeComponent()
        {
            
        }
    }
}
