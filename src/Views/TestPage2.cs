/*
 * Displays a caller-supplied web view as the page's entire content, with no other setup.
 */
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
    class TestPage2 : BaseView<HomePageViewModel>
    {
        public TestPage2(TVWebView WebView)
        {
            Content = WebView;
        }

        /// <summary>
        /// Empty override, because all content comes from the constructor argument.
        /// </summary>
        protected override void InitializeComponent()
        {

        }
    }
}
