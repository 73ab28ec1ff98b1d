// The device stand-in (shared/DESIGN.md, "The device stand-in"): boots the Android stand-in, launches
// MainActivity, plays the renderer's part that Xamarin.Forms leaves to the platform (Appearing and
// Disappearing on navigation, alerts, ScrollToAsync completion), prints the screen as text and carries
// out the commands tap, type, swipe, ok, cancel, back, pause, resume, network, wait and quit.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Fenrito.TV.App.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Fenrito.TV.Host
{
    public class TVDevice : IDisposable
    {
        static readonly TimeSpan QuietTime = TimeSpan.FromMilliseconds(400);
        static readonly TimeSpan WaitLimit = TimeSpan.FromSeconds(15);

        readonly MainThread _mainThread = new MainThread();
        readonly SynchronizationContext _previousContext = SynchronizationContext.Current;
        readonly List<AlertArguments> _alerts = new List<AlertArguments>();
        readonly HashSet<ScrollView> _scrollViews = new HashSet<ScrollView>();
        List<Element> _shownElements = new List<Element>();
        Page _shownPage;

        public MainActivity Activity { get; private set; }

        public NavigationPage MainPage
        {
            get { return (NavigationPage)Activity.Application.MainPage; }
        }

        public Page CurrentPage
        {
            get { return MainPage.CurrentPage; }
        }

        /// <summary>Boots the device and launches the app's main activity, then prints the first screen.</summary>
        public void Boot()
        {
            // Pages of an earlier start in this process are let go, so that their subscriptions end.
            GC.Collect();
            GC.WaitForPendingFinalizers();

            SynchronizationContext.SetSynchronizationContext(_mainThread);
            Android.App.Application.Context = new Android.App.Application();
            Android.Net.ConnectivityManager.DeviceNetworkOn = true;
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) =>
            {
                if (RootOf(page) == Activity.Application)
                    _alerts.Add(args);
            });

            Activity = new MainActivity();
            Activity.PerformCreate(null);

            MainPage.Pushed += (s, e) => ShowTopPage();
            MainPage.Popped += (s, e) => ShowTopPage();
            MainPage.PoppedToRoot += (s, e) => ShowTopPage();
            EnablePlatform(MainPage);
            MainPage.SendAppearing();
            _shownPage = CurrentPage;

            Settle();
        }

        /// <summary>Carries out one command line and prints the screen; false once the app has ended.</summary>
        public bool Execute(string p_Line)
        {
            var line = p_Line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
                return true;

            var match = Regex.Match(line, @"^(\w+)(?:\s+(""[^""]*""|\S+))?(?:\s+(.*))?$");
            var command = match.Groups[1].Value;
            var target = match.Groups[2].Value;
            var rest = match.Groups[3].Value;

            switch (command)
            {
                case "quit":
                    return false;
                case "back":
                    if (!MainPage.SendBackButtonPressed())
                        return false;
                    break;
                case "pause":
                    Activity.Application.SendSleep();
                    break;
                case "resume":
                    Activity.Application.SendResume();
                    break;
                case "network":
                    Android.Net.ConnectivityManager.DeviceNetworkOn = target == "on";
                    break;
                case "ok":
                case "cancel":
                    if (_alerts.Count == 0)
                    {
                        Console.WriteLine("no alert is open");
                        break;
                    }
                    var alert = _alerts[0];
                    _alerts.RemoveAt(0);
                    alert.SetResult(command == "ok");
                    break;
                case "wait":
                    var text = target.Trim('"');
                    var watch = Stopwatch.StartNew();
                    while (!Screen().Contains(text) && watch.Elapsed < WaitLimit)
                        _mainThread.RunOne(TimeSpan.FromMilliseconds(50));
                    break;
                case "tap":
                case "type":
                case "swipe":
                    var element = Find(target);
                    if (element == null)
                        Console.WriteLine("no element " + target);
                    else if (command == "type" && element is InputView input)
                        input.Text = rest;
                    else if (command == "swipe")
                        Swipe(element, rest == "left" ? SwipeDirection.Left : SwipeDirection.Right);
                    else if (command == "tap" && _alerts.Count > 0)
                        Console.WriteLine("refused: an alert is open");
                    else if (command == "tap")
                        Tap(element);
                    else
                        Console.WriteLine("cannot type into " + target);
                    break;
                default:
                    Console.WriteLine("unknown command " + command);
                    break;
            }

            Settle();
            return true;
        }

        /// <summary>The screen as text: the top page's visible elements, numbered, then the open alerts.</summary>
        public string Screen()
        {
            var screen = new StringBuilder("== " + CurrentPage.GetType().Name + " ==\n");
            var number = 0;
            foreach (var element in Printable(CurrentPage))
                screen.Append("[" + ++number + "] " + Describe(element) + "\n");
            foreach (var alert in _alerts)
                screen.Append("ALERT " + alert.Title + ": " + alert.Message + " [" + string.Join("/", new[] { alert.Accept, alert.Cancel }.Where(b => b != null)) + "]\n");
            return screen.ToString();
        }

        public void Dispose()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            SynchronizationContext.SetSynchronizationContext(_previousContext);
        }

        /// <summary>Runs main-thread work until the queue has stayed empty for the quiet time, then prints the screen.</summary>
        void Settle()
        {
            while (_mainThread.RunOne(QuietTime))
            {
            }
            HookScrollViews();
            _shownElements = Printable(CurrentPage).ToList();
            Console.Write(Screen());
        }

        void ShowTopPage()
        {
            if (CurrentPage == _shownPage)
                return;
            _shownPage.SendDisappearing();
            _shownPage = CurrentPage;
            EnablePlatform(_shownPage);
            _shownPage.SendAppearing();
        }

        Element Find(string p_Target)
        {
            if (int.TryParse(p_Target, out var number))
                return number >= 1 && number <= _shownElements.Count ? _shownElements[number - 1] : null;

            var name = p_Target.Trim('"');
            return Printable(CurrentPage).FirstOrDefault(e => Name(e) == name);
        }

        /// <summary>Lays the page out and taps the centre of the element, as a finger would.</summary>
        void Tap(Element p_Element)
        {
            var page = CurrentPage;
            EnablePlatform(page);
            // The page is laid out at a fixed 1280 by 720 before each tap, since no renderer lays
            // it out here.
            page.Layout(new Rectangle(0, 0, 1280, 720));
            foreach (var layout in Tree(page).OfType<Layout>())
                layout.ForceLayout();

            var bounds = AbsoluteBounds((VisualElement)p_Element);
            var centre = new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);

            var target = Tree(page).Where(IsShown).OfType<View>().Reverse().FirstOrDefault(v =>
                AbsoluteBounds(v).Contains(centre) &&
                (v is Button || v.GestureRecognizers.OfType<TapGestureRecognizer>().Any()));

            // Clicked or Tapped is fired straight from Forms' controller, where Android routes a
            // touch through the native view.
            if (target is Button button)
                ((IButtonController)button).SendClicked();
            else if (target != null)
                foreach (var recognizer in target.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                    recognizer.SendTapped(target);
        }

        static void Swipe(Element p_Element, SwipeDirection p_Direction)
        {
            for (var element = p_Element; element != null; element = element.Parent)
            {
                var recognizers = (element as View)?.GestureRecognizers.OfType<SwipeGestureRecognizer>().Where(r => r.Direction.HasFlag(p_Direction)).ToList();
                if (recognizers != null && recognizers.Count > 0)
                {
                    recognizers.ForEach(r => r.SendSwiped((View)element, p_Direction));
                    return;
                }
            }
        }

        void HookScrollViews()
        {
            foreach (var scrollView in Tree(CurrentPage).OfType<ScrollView>().Where(_scrollViews.Add))
            {
                var view = scrollView;
                view.ScrollToRequested += (s, e) =>
                {
                    // The scroll jumps to the requested position and finishes at once, even for an
                    // animated ScrollToAsync, where Android's renderer scrolls the native view
                    // first.
                    view.SetScrolledPosition(e.ScrollX, e.ScrollY);
                    view.SendScrollFinished();
                };
            }
        }

        static Rectangle AbsoluteBounds(VisualElement p_Element)
        {
            var bounds = p_Element.Bounds;
            for (var parent = p_Element.Parent as VisualElement; parent != null && !(parent is Page); parent = parent.Parent as VisualElement)
                bounds = bounds.Offset(parent.Bounds.X, parent.Bounds.Y);
            return bounds;
        }

        static void EnablePlatform(Element p_Root)
        {
            foreach (var element in Tree(p_Root).OfType<VisualElement>())
                element.IsPlatformEnabled = true;
        }

        static Element RootOf(Element p_Element)
        {
            while (p_Element.Parent != null)
                p_Element = p_Element.Parent;
            return p_Element;
        }

        /// <summary>The element and its descendants in drawing order: each child above its parent and earlier siblings.</summary>
        public static IEnumerable<Element> Tree(Element p_Root)
        {
            yield return p_Root;
            foreach (var child in ((IElementController)p_Root).LogicalChildren.ToList())
                foreach (var element in Tree(child))
                    yield return element;
        }

        static bool IsShown(Element p_Element)
        {
            for (var element = p_Element; element != null; element = element.Parent)
                if (element is VisualElement visual && !visual.IsVisible)
                    return false;
            return true;
        }

        static IEnumerable<Element> Printable(Page p_Page)
        {
            return Tree(p_Page).Where(e => Describe(e) != null && IsShown(e));
        }

        static string Name(Element p_Element)
        {
            switch (p_Element)
            {
                case Label label: return label.Text;
                case Button button: return button.Text;
                case InputView input: return input.Placeholder;
                case Image image: return Source(image.Source);
                default: return null;
            }
        }

        static string Describe(Element p_Element)
        {
            switch (p_Element)
            {
                case Label label: return "Label \"" + label.Text + "\"";
                case Button button: return "Button \"" + button.Text + "\"";
                case Entry entry: return "Entry \"" + entry.Placeholder + "\" = \"" + (entry.IsPassword && !string.IsNullOrEmpty(entry.Text) ? "***" : entry.Text) + "\"";
                case Editor editor: return "Editor \"" + editor.Placeholder + "\" = \"" + editor.Text + "\"";
                case Image image: return "Image " + Source(image.Source);
                case WebView webView: return "WebView " + ((webView.Source as HtmlWebViewSource)?.Html ?? (webView.Source as UrlWebViewSource)?.Url);
                case ActivityIndicator indicator: return indicator.IsRunning ? "ActivityIndicator running" : null;
                default: return null;
            }
        }

        static string Source(ImageSource p_Source)
        {
            return (p_Source as FileImageSource)?.File ?? (p_Source as UriImageSource)?.Uri.ToString();
        }
    }
}
