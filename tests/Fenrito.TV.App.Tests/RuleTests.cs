/*
 * xUnit tests for the rules behind the app's jobs. They check that the auth header signs its Date
 * header with HMAC-SHA256 and that a named colour turns into the same channels in Forms and
 * Android. They also check that navigation keeps one instance of a reusable page and rebinds it,
 * and that the home view model pages its featured videos and tells bound views. The nested model,
 * view model and page types exist only to drive the navigation test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Fenrito.TV.App.Helpers;
using Fenrito.TV.App.Services.Implementation;
using Fenrito.TV.App.ViewModels;
using Fenrito.TV.App.Views;
using Xunit;

namespace Fenrito.TV.App.Tests
{
    /// <summary>
    /// The rules that the jobs rest on: request signing, colours, page reuse and the featured paging.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Computes the expected signature on its own: an HMAC-SHA256 keyed with the UTF-8 password
        /// bytes, taken over the UTF-8 date text and Base64 encoded.
        /// </summary>
        static string Signature(string p_Password, string p_Date)
        {
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(p_Password)))
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(p_Date)));
        }

        [Fact]
        public void AddFenritoAuthHeader_SignsTheOverrideDate()
        {
            var client = new HttpClient().AddFenritoAuthHeader("tv-app", "geheim", new DateTime(2015, 7, 1, 12, 0, 0, DateTimeKind.Utc));

            // The "R" format gives the RFC 1123 text, and the signature below is taken over
            // exactly this string, so both sides must format the date the same way.
            Assert.Equal("Wed, 01 Jul 2015 12:00:00 GMT", client.DefaultRequestHeaders.Date.Value.ToString("R"));
            Assert.Equal("Fenrito", client.DefaultRequestHeaders.Authorization.Scheme);
            // The parameter is the app name, a colon, then the signature.
            Assert.Equal("tv-app:" + Signature("geheim", "Wed, 01 Jul 2015 12:00:00 GMT"), client.DefaultRequestHeaders.Authorization.Parameter);
        }

        [Fact]
        public void AddFenritoAuthHeader_KeepsAnExistingDate_AndRefusesAnEmptyNameOrPassword()
        {
            var client = new HttpClient();
            // A Date set beforehand and no override passed: the signature must be taken over this
            // leap-day date, not over the current time.
            client.DefaultRequestHeaders.Date = new DateTimeOffset(2016, 2, 29, 8, 30, 0, TimeSpan.Zero);

            client.AddFenritoAuthHeader("tv-app", "geheim");

            Assert.Equal("tv-app:" + Signature("geheim", "Mon, 29 Feb 2016 08:30:00 GMT"), client.DefaultRequestHeaders.Authorization.Parameter);
            // A name of only whitespace and an empty password both fail with
            // ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => new HttpClient().AddFenritoAuthHeader(" ", "geheim"));
            Assert.Throws<ArgumentNullException>(() => new HttpClient().AddFenritoAuthHeader("tv-app", ""));
        }

        [Fact]
        public void TVColor_GivesFormsAndAndroidColoursWithTheHexChannels()
        {
            var forms = TVColor.FenritoYellow.ToFormsColor();
            // The TVColor converts to an Android colour by assignment alone.
            Android.Graphics.Color android = TVColor.FenritoYellow;

            // Forms channels run from 0 to 1, so each is scaled by 255 and rounded back; for
            // example 0xF8 is 248, and 248/255 times 255 rounds to 248. The Android channels are
            // compared as plain integers.
            Assert.Equal(new[] { 0xF8, 0xED, 0x37 }, new[] { forms.R, forms.G, forms.B }.Select(c => (int)Math.Round(c * 255)));
            Assert.Equal(new[] { 0xF8, 0xED, 0x37 }, new[] { android.R, android.G, android.B }.Select(c => (int)c));
        }

        public class Model
        {
        }

        /// <summary>
        /// Keeps the last model handed to Rebind, so the test can see which model the page shows.
        /// </summary>
        public class ReusableViewModel : BaseViewModel, IRebindableViewModel<Model>
        {
            public Model Model { get; private set; }

            public void Rebind(Model model)
            {
                Model = model;
            }
        }

        public class ReusablePage : ReusableBaseView<ReusableViewModel, Model>
        {
            public ReusablePage(Model model) : base(model)
            {
            }

            /// <summary>
            /// Left empty so the page builds with no layout.
            /// </summary>
            protected override void InitializeComponent()
            {
            }
        }

        [Fact]
        public void NavigationService_CreatesAPageOnce_AndRebindsItOnLaterPushes()
        {
            using (var run = new AppRun())
            {
                var navigation = new NavigationService(run.Device.MainPage.Navigation);
                Model first = new Model(), second = new Model();

                navigation.PushAsync<ReusablePage, Model>(first, false).Wait();
                var page = Assert.IsType<ReusablePage>(run.Device.CurrentPage);
                Assert.Same(first, page.ViewModel.Model);

                navigation.PopAsync(false).Wait();
                navigation.PushAsync<ReusablePage, Model>(second, false).Wait();
                // After a pop, a second push returns the earlier instance rather than a new page.
                Assert.Same(page, run.Device.CurrentPage);
                Assert.Same(second, page.ViewModel.Model);

                // Still on the stack, on top or under another page: it comes to the top once.
                navigation.PushAsync<ReusablePage, Model>(first, false).Wait();
                navigation.PushAsync(new Xamarin.Forms.ContentPage(), false).Wait();
                navigation.PushAsync<ReusablePage, Model>(second, false).Wait();
                Assert.Same(page, run.Device.CurrentPage);
                Assert.Same(second, page.ViewModel.Model);
                // Exactly one ReusablePage on the stack shows that it was moved up, not pushed
                // twice.
                Assert.Single(navigation.NavigationStack.OfType<ReusablePage>());
            }
        }

        [Fact]
        public void HomePageViewModel_PagesSevenFeaturedVideosThreeThreeOne_NewestLast_AndNotifiesFilledPages()
        {
            using (var run = new AppRun(p_Boot: false))
            {
                var model = new HomePageViewModel();
                var notifiedPages = new List<int>();
                model.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == "GewildeVideosPages")
                        notifiedPages.Add(model.GewildeVideosPages.Count());
                    if (e.PropertyName == "KanalePages")
                        notifiedPages.Add(model.KanalePages.Count());
                };
                // The featured fetch runs on a worker thread and is waited on, while the channel
                // fetch is called directly.
                Task.Run(() => model.FetchGewildeVideos()).Wait();
                model.FetchKanale();

                // Bound views hear of each page list once it holds its pages.
                Assert.Equal(new[] { 3, 2 }, notifiedPages);

                Assert.Equal(new[] { 3, 3, 1 }, model.GewildeVideosPages.Select(p => p.Videos.Count));
                var dates = model.GewildeVideosPages.SelectMany(p => p.Videos).Select(v => v.PublishedDate).ToList();
                // Dates in ascending order across the pages, so the newest video comes last.
                Assert.Equal(dates.OrderBy(d => d), dates);
                // The last page holds a single video, the newest one.
                Assert.Equal("4500000000250", model.GewildeVideosPages.Last().Videos.Single().ID);
                // The current page starts at the first page.
                Assert.Same(model.GewildeVideosPages.First(), model.GewildeVideosCurrentPage);
            }
        }
    }
}
