/*
 * Drives the app through the device as a user would and checks what it shows, stores, prints or
 * posts. Each test opens one or two AppRun instances and mostly waits for a screen text before
 * asserting, because pages fill in from web requests that finish later. Counts, order and ids come
 * from the server's data and from how WebServices answers: it pages results, matches search words
 * case-insensitively, and answers an unknown user or wrong password with 404.
 */
using System.Linq;
using System.Threading;
using Fenrito.TV.App.Models;
using Fenrito.TV.Host;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xunit;

namespace Fenrito.TV.App.Tests
{
    /// <summary>
    /// The jobs of shared/JOBS.md, each driven through the device as a user would, against the
    /// web services' data (stubs/Server/data.json).
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Video stills print as Image lines with this prefix, so CountOf(Still) gives the number
        /// of videos shown.
        /// </summary>
        const string Still = "Image https://example.com/stills/";

        [Fact]
        public void Start_ShowsLoginPageWithoutStoredCredentials_AndHomePageWithThem()
        {
            using (var run = new AppRun(p_StoredCredentials: null))
            {
                // The button text is awaited so the login page has finished building before the
                // asserts.
                run.Do("wait \"LAAT WAAI\"");
                Assert.StartsWith("== LoginPage ==", run.Screen);
                Assert.Contains("Entry \"E-pos\" = \"\"", run.Screen);
                Assert.Contains("Entry \"Wagwoord\" = \"\"", run.Screen);
                Assert.Contains("Button \"LAAT WAAI\"", run.Screen);

                // Going back from the login page without signing in still leads to the home page.
                run.Do("back");
                Assert.StartsWith("== HomePage ==", run.Screen);
            }

            // With the default stored credentials the app skips the login page; "Kies" appears
            // once the home page has loaded.
            using (var run = new AppRun())
            {
                run.Do("wait \"Kies\"");
                Assert.StartsWith("== HomePage ==", run.Screen);
            }
        }

        [Fact]
        public void SignIn_WithDataUser_StoresCredentialsWithUserIdAndPopsLoginPage()
        {
            using (var run = new AppRun(p_StoredCredentials: null))
            {
                // WebServices.Login matches the e-mail case-insensitively and the password exactly
                // against the data users.
                run.Do("type \"E-pos\" anna@example.com", "type \"Wagwoord\" boerewors", "tap \"LAAT WAAI\"", "wait \"== HomePage ==\"");

                Assert.StartsWith("== HomePage ==", run.Screen);
                var credentials = JsonConvert.DeserializeObject<Credentials>(run.StoredCredentials);
                // The ID comes from the server's Entity.User.ID answer; the password is
                // deliberately not stored.
                Assert.Equal("7001", credentials.ID);
                Assert.Equal("anna@example.com", credentials.Username);
                Assert.Null(credentials.Password);
            }
        }

        [Fact]
        public void SignIn_WithWrongPassword_AlertsAndKeepsLoginPage()
        {
            using (var run = new AppRun(p_StoredCredentials: null))
            {
                // The server answers 404 here; the test expects its own alert for it, not the
                // general "Ai!" failure alert.
                run.Do("type \"E-pos\" anna@example.com", "type \"Wagwoord\" verkeerd", "tap \"LAAT WAAI\"", "wait \"Verifikasie\"");

                Assert.StartsWith("== LoginPage ==", run.Screen);
                Assert.Contains("ALERT Verifikasie: Agge nee. Probeer weer! [OK]", run.Screen);
                Assert.DoesNotContain("Ai!", run.Screen);
                Assert.Null(run.StoredCredentials);
            }
        }

        [Fact]
        public void SignOut_ClearsCredentialsAndShowsLoginPage()
        {
            using (var run = new AppRun())
            {
                run.Do("wait \"Kies\"", "tap \"hamburger\"", "tap \"Totsiens\"", "wait \"LAAT WAAI\"");

                Assert.StartsWith("== LoginPage ==", run.Screen);
                // Signing out writes an empty string rather than removing the value, so the check
                // is "" and not null.
                Assert.Equal("", run.StoredCredentials);
            }
        }

        [Fact]
        public void Home_ShowsNewestFeaturedVideoLargeWithItsName_AndTheChannels()
        {
            using (var run = new AppRun())
            {
                run.Do("wait \"Kies\"");

                var screen = run.Screen;
                // The newest featured video, 4500000000250, shows as one image followed directly
                // by its name and a fixed label.
                Assert.Matches(@"\] Image https://example.com/stills/4500000000250.jpg\n\[\d+\] Label ""Leeus van die Kalahari""\n\[\d+\] Label ""Kyk bietjie hier""", screen);
                // The first carousel page holds three stills, and its dots show the first of three
                // pages.
                Assert.Matches(@"Image https://example.com/stills/4500000000100.jpg\n.*4500000000103.jpg\n.*4500000000200.jpg\n.*Label ""● ○ ○""", screen);
                foreach (var channel in new[] { "Sport", "Kortfilms", "Musiek", "Kinders", "Grapkas" })
                    Assert.Contains("Label \"" + channel + "\"", screen);
                // "Wild" sits on the second channel page, so it is hidden until that page is
                // swiped to.
                Assert.DoesNotContain("Label \"Wild\"", screen);
            }
        }

        [Fact]
        public void Home_SwipesMoveBetweenCarouselPages()
        {
            using (var run = new AppRun())
            {
                // Swiping right on the first page keeps it there; the carousel does not wrap.
                run.Do("wait \"Kies\"", "swipe \"https://example.com/stills/4500000000100.jpg\" right");
                Assert.Contains("Label \"● ○ ○\"", run.Screen);

                // Swiping left moves to the second page, whose three stills replace the first
                // page's.
                run.Do("swipe \"https://example.com/stills/4500000000100.jpg\" left");
                Assert.Matches(@"Image https://example.com/stills/4500000000211.jpg\n.*4500000000221.jpg\n.*4500000000240.jpg\n.*Label ""○ ● ○""", run.Screen);
                Assert.DoesNotContain("4500000000100.jpg", run.Screen);

                // The channel strip pages separately, with two pages by its dots.
                run.Do("swipe \"sport\" left");
                Assert.Matches(@"Image wild\n.*Label ""Wild""\n.*Label ""○ ●""", run.Screen);
                Assert.DoesNotContain("Label \"Sport\"", run.Screen);

                run.Do("swipe \"wild\" right");
                Assert.Contains("Label \"Sport\"", run.Screen);
            }
        }

        [Fact]
        public void Channel_ListsItsPlaylistVideosUnderItsName()
        {
            using (var run = new AppRun())
            {
                // The last video name is awaited because the list fills in after the playlist
                // request returns.
                run.Do("wait \"Kies\"", "tap \"Sport\"", "wait \"Fietsry deur die Kaap\"");

                Assert.StartsWith("== SearchResultPage ==", run.Screen);
                Assert.Matches(@"Label ""Sport""\n(.*\n)*.*Label ""Rugby hoogtepunte""", run.Screen);
                // find_playlist_by_id returns the playlist's videos in its own order, here four:
                // 200, 201, 202 and 112.
                Assert.Equal(4, run.CountOf(Still));
                foreach (var id in new[] { "200", "201", "202", "112" })
                    Assert.Contains(Still + "4500000000" + id + ".jpg", run.Screen);
            }
        }

        [Fact]
        public void Search_WithEmptyOrShortPhrase_AlertsAndOpensNoPage()
        {
            using (var run = new AppRun())
            {
                run.Do("wait \"Kies\"", "tap \"magnify\"");
                Assert.Contains("ALERT Snuffel: Jy't nie laat weet waarvoor jy soek nie. [OK]", run.Screen);

                // "ab " is three characters with its trailing space, yet it still gets the
                // short-phrase alert, so the space does not count toward the length.
                run.Do("ok", "type \"Snuffel ...\" ab ", "tap \"magnify\"");
                Assert.Contains("ALERT Snuffel: Verskaf asb. meer as 2 karakters. [OK]", run.Screen);

                run.Do("ok");
                // After either alert no results page has been pushed.
                Assert.StartsWith("== HomePage ==", run.Screen);
            }
        }

        [Fact]
        public void Search_PagesTwelveAtATime_AndSearchingAgainReplacesTheResults()
        {
            using (var run = new AppRun())
            {
                // Uppercase BRAAI still matches, since search_videos compares each word ignoring
                // case.
                run.Do("wait \"Kies\"", "type \"Snuffel ...\" BRAAI", "tap \"magnify\"", "wait \"Volgende >>\"");
                Assert.Contains("Label \"Snuffel\"", run.Screen);
                // The first page has no previous link.
                Assert.Equal(12, run.CountOf(Still));
                Assert.DoesNotContain("<< Vorige", run.Screen);

                // The search matches 13 videos; page 1 is Skip(12).Take(12), leaving one, and the
                // last page has no next link.
                run.Do("tap \"Volgende >>\"");
                Assert.Equal(1, run.CountOf(Still));
                Assert.Contains("Label \"Braai en rugby\"", run.Screen);
                Assert.Contains("<< Vorige", run.Screen);
                Assert.DoesNotContain("Volgende >>", run.Screen);

                run.Do("tap \"hamburger\"");
                Assert.Contains("Image closebtn", run.Screen);

                run.Do("tap \"closebtn\"", "tap \"<< Vorige\"");
                // Going back a page shows the first twelve again.
                Assert.Equal(12, run.CountOf(Still));

                run.Do("type \"Snuffel ...\" rugby", "tap \"magnify\"", "wait \"Rugby hoogtepunte\"");
                Assert.Equal(2, run.CountOf(Still));
                // A second search replaces the results page instead of pushing another: the stack
                // stays home plus results.
                Assert.Equal(2, run.Device.MainPage.Navigation.NavigationStack.Count);

                // Back returns to home with the last phrase still in the search box.
                run.Do("back");
                Assert.Contains("Entry \"Snuffel ...\" = \"rugby\"", run.Screen);

                // The phrase reaches the library whole, & and all.
                run.Do("type \"Snuffel ...\" braai & tjops", "tap \"magnify\"", "wait \"Die groot braai-kompetisie\"");
                // search_videos needs every space-separated word in a video, so a phrase cut at
                // the & would search only "braai" and show twelve of its 13 matches, not one.
                Assert.Equal(1, run.CountOf(Still));
            }
        }

        [Fact]
        public void Watch_OpensPlayerWithTheVideoId_ClearsSearch_AndReloadsWhenPaused()
        {
            using (var run = new AppRun())
            {
                // The still awaited in the results is tapped to open that video.
                run.Do("wait \"Kies\"", "type \"Snuffel ...\" leeus", "tap \"magnify\"", "wait \"Leeus van die Kalahari\"", "tap \"https://example.com/stills/4500000000250.jpg\"");

                Assert.StartsWith("== VideoViewingPage ==", run.Screen);
                Assert.Contains("<param name=\"videoID\" value=\"4500000000250\" />", run.Screen);
                // Opening a video empties the search box.
                Assert.Contains("Entry \"Snuffel ...\" = \"\"", run.Screen);

                // Tree lists the page's elements, which must hold exactly one WebView.
                var webView = TVDevice.Tree(run.Device.CurrentPage).OfType<WebView>().Single();
                var source = webView.Source;
                run.Do("pause", "resume");
                // Pausing and resuming sets a new source object for the same video, reloading the
                // player.
                Assert.NotSame(source, webView.Source);
                Assert.Contains("value=\"4500000000250\"", ((HtmlWebViewSource)webView.Source).Html);

                // A search from a video page goes back to Home before it opens the results.
                run.Do("type \"Snuffel ...\" wild", "tap \"magnify\"", "wait \"== SearchResultPage ==\"");
                Assert.Equal("HomePage", run.Device.MainPage.RootPage.GetType().Name);
                // The stack is home plus results only, so the video page was dropped.
                Assert.Equal(2, run.Device.MainPage.Navigation.NavigationStack.Count);
            }
        }

        [Fact]
        public void Toet_PostsTheTypedTextAsTheSignedInUser_NeeWatPostsNothing_AndARefusedPostStaysInTheForm()
        {
            using (var run = new AppRun())
            {
                run.Do("wait \"Kies\"", "tap \"https://example.com/stills/4500000000250.jpg\"", "tap \"hamburger\"", "tap \"Toet\"");
                Assert.Contains("Editor \"Sê iets ...\" = \"http://kyk.example.com/video/4500000000250 \"", run.Screen);

                // The open form keeps the menu underneath from taps.
                run.Do("tap \"Totsiens\"");
                Assert.StartsWith("== VideoViewingPage ==", run.Screen);
                // The tap on the sign-out item did not reach it, since the credentials are
                // unchanged.
                Assert.Equal(AppRun.Anna, run.StoredCredentials);

                run.Do("type \"Sê iets ...\" Lekker video!", "tap \"DEEL\"");
                // The post runs in the background, so the test polls up to 15 seconds; the server
                // records it only after its signature check passes, so a count of one also shows
                // the request was signed.
                Assert.True(SpinWait.SpinUntil(() => run.Server.Statuses.Count == 1, 15000));
                run.Do("wait \"Totsiens\"");
                Assert.Equal("7001", (string)run.Server.Statuses[0]["UserId"]);
                // The posted text holds only the typed words, not the prefilled link.
                Assert.Equal("Lekker video!", (string)run.Server.Statuses[0]["Text"]);
                Assert.DoesNotContain("DEEL", run.Screen);
                // After the post the form and its activity indicator are gone.
                Assert.DoesNotContain("ActivityIndicator", run.Screen);

                // Cancelling closes the form without posting; the server still holds one status.
                run.Do("tap \"Toet\"", "tap \"NEE WAT\"");
                Assert.DoesNotContain("DEEL", run.Screen);
                Assert.Single(run.Server.Statuses);
            }

            // A user the server no longer knows: the post is refused, and the form stays open with it.
            using (var run = new AppRun("{\"ID\":\"9999\",\"Username\":\"weg@example.com\"}"))
            {
                // CreateStatus answers 404 for user 9999, who is not in the data.
                run.Do("wait \"Kies\"", "tap \"https://example.com/stills/4500000000250.jpg\"", "tap \"hamburger\"", "tap \"Toet\"", "tap \"DEEL\"", "wait \"Ai!\"");
                Assert.Contains("ALERT Ai!", run.Screen);
                Assert.Contains("Button \"DEEL\"", run.Screen);
                Assert.Empty(run.Server.Statuses);
            }
        }

        [Fact]
        public void Menu_OpensAndCloses_AndItsIconsOpenTheCompanionApps()
        {
            using (var run = new AppRun())
            {
                run.Do("wait \"Kies\"", "tap \"hamburger\"");
                Assert.Contains("Label \"Totsiens\"", run.Screen);

                // Do returns the printed output, where OPEN lines show the address each icon
                // opens.
                Assert.Contains("OPEN fenrito://mobile/", run.Do("tap \"fenrito_med\""));
                Assert.Contains("OPEN klets://mobile/", run.Do("tap \"klets_med\""));

                run.Do("tap \"closebtn\"");
                Assert.DoesNotContain("Totsiens", run.Screen);
            }
        }

        [Fact]
        public void HomeButton_BringsHomeBackWithAnEmptySearchBox()
        {
            using (var run = new AppRun())
            {
                // Typing in the search box and tapping "toet" from a video page returns to home.
                run.Do("wait \"Kies\"", "tap \"https://example.com/stills/4500000000250.jpg\"", "type \"Snuffel ...\" iets", "tap \"toet\"");

                Assert.StartsWith("== HomePage ==", run.Screen);
                // The text typed before going home is cleared from the box.
                Assert.Contains("Entry \"Snuffel ...\" = \"\"", run.Screen);
            }
        }

        [Fact]
        public void FailedRequest_AlertsAndReportsWhenOnline_AndAlertsConnectionWhenOffline()
        {
            // Nothing listens on the port, so the home page's first request fails with a
            // WebException.
            using (var run = new AppRun(p_ServerUp: false))
            {
                run.Do("wait \"Ai!\"", "ok");
                // The failure is reported, and page tracking still runs for the home page.
                Assert.Contains("INSIGHTS report WebException", run.Output);
                Assert.Contains("INSIGHTS track Page Appearing Page Name=HomePage", run.Output);

                // Only output from these commands is kept, so the earlier report does not count.
                var output = run.Do("network off", "tap \"Sport\"", "wait \"Konneksie\"");
                Assert.Contains("ALERT Konneksie: Dit lyk asof jy jou konneksie verbreek is.", run.Screen);
                Assert.DoesNotContain("Ai!", run.Screen);
                // Offline, the failure gets the connection alert instead of "Ai!" and is not
                // reported.
                Assert.DoesNotContain("INSIGHTS report", output);
            }
        }
    }
}
