/*
 * Holds app-wide state for one start: the running App, the navigation service, the toolbar search
 * phrase and settings read from environment variables. It then opens HomePage inside a
 * NavigationPage. The constructor resets Navigation and SearchPhrase and subscribes to
 * "SearchTextChanged", so SearchPhrase follows the messages that arrive later. On sleep it
 * broadcasts "ApplicationPaused".
 */
using System;
using Fenrito.TV.App.Services;
using Fenrito.TV.App.Views;
using Xamarin.Forms;

namespace Fenrito.TV.App
{
    public class App : Application
    {
        public static App Instance { get; private set; }

        /// <summary>
        /// Created by BaseView's constructor for the first page of each start.
        /// </summary>
        public static INavigationService Navigation { get; set; }

        /// <summary>
        /// The toolbar's search text, so that a page opened later starts with it.
        /// </summary>
        public static string SearchPhrase { get; private set; }

        public static double LargeLabelFont
        {
            // Device is asked for the size on each read, so Forms.Init must already have installed
            // the platform services.
            get { return Device.GetNamedSize(NamedSize.Large, typeof(Label)); }
        }

        public static string ApiUrl { get { return Setting("FENRITO_API_URL"); } }

        public static string API_USERNAME { get { return Setting("FENRITO_API_USERNAME"); } }

        public static string API_PASSWORD { get { return Setting("FENRITO_API_PASSWORD"); } }

        /// <summary>
        /// The default also applies when the variable is set but empty, because Setting turns an
        /// empty value into null.
        /// </summary>
        public static string BrightCoveApiUrl { get { return Setting("BRIGHTCOVE_API_URL") ?? "https://api.brightcove.com/services/library"; } }

        public static string BrightCoveServiceToken { get { return Setting("BRIGHTCOVE_TOKEN"); } }

        public static string FeaturePlaylistID { get { return Setting("FEATURE_PLAYLIST_ID"); } }

        public static string KykTVUrl { get { return Setting("KYKTV_URL"); } }

        public IAppLinkNavigation AppLinkNavigation { get; private set; }

        public App(IAppLinkNavigation p_AppLinkNavigation)
        {
            Instance = this;
            AppLinkNavigation = p_AppLinkNavigation;
            Navigation = null;
            SearchPhrase = string.Empty;

            MessagingCenter.Subscribe<string>(this, "SearchTextChanged", (str) => { SearchPhrase = str; });

            MainPage = new NavigationPage(new HomePage());
        }

        protected override void OnSleep()
        {
            base.OnSleep();
            // The sender is an empty string, so only subscribers registered for a string sender
            // receive this message.
            MessagingCenter.Send<string>(string.Empty, "ApplicationPaused");
        }

        static string Setting(string p_Name)
        {
            var value = Environment.GetEnvironmentVariable(p_Name);
            return string.IsNullOrEmpty(value) ? null : value;
        }
    }
}
