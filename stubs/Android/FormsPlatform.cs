// Stand-in for Xamarin.Forms.Platform.Android (Forms' Android renderers), which needs the Android
// workload: Forms.Init installs the platform services that Xamarin.Forms 5 needs to run without a
// renderer. Main-thread work goes to the SynchronizationContext that the device (stubs/Host) installs
// before it launches the activity; leaf views are measured with fixed sizes, as a screen would.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            Device.PlatformServices = new PlatformServices(SynchronizationContext.Current);
            Device.Info = new TVDeviceInfo();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
        }

        class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                // This returns an empty dictionary, so Device.Styles keys resolve to nothing here,
                // unlike Android, whose provider fills them with the platform's text styles.
                return new ResourceDictionary();
            }
        }

        /// <summary>A 720p television screen.</summary>
        class TVDeviceInfo : DeviceInfo
        {
            /// <summary>
            /// The screen is fixed at 720p with scale 1, where Android reads the real display's
            /// metrics.
            /// </summary>
            public override Size PixelScreenSize
            {
                get { return new Size(1280, 720); }
            }

            public override Size ScaledScreenSize
            {
                get { return PixelScreenSize; }
            }

            public override double ScalingFactor
            {
                get { return 1; }
            }
        }

        /// <summary>The app's files, in the folder "files" of the device's data folder.</summary>
        class IsolatedStorageFile : IIsolatedStorageFile
        {
            static string Full(string p_Path)
            {
                return Path.Combine(DeviceData.Folder, "files", p_Path);
            }

            public Task CreateDirectoryAsync(string path)
            {
                Directory.CreateDirectory(Full(path));
                return Task.CompletedTask;
            }

            public Task<bool> GetDirectoryExistsAsync(string path)
            {
                return Task.FromResult(Directory.Exists(Full(path)));
            }

            public Task<bool> GetFileExistsAsync(string path)
            {
                return Task.FromResult(File.Exists(Full(path)));
            }

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path)
            {
                return Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
            }

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access)
            {
                return OpenFileAsync(path, mode, access, FileShare.Read);
            }

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
            {
                return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
            }
        }

        class NoTicker : Ticker
        {
            /// <summary>
            /// This never starts, so Forms animations get no frames here, unlike Android, whose
            /// ticker fires on every display frame.
            /// </summary>
            protected override void EnableTimer()
            {
            }

            protected override void DisableTimer()
            {
            }
        }

        class PlatformServices : IPlatformServices
        {
            readonly SynchronizationContext _mainThread;

            public PlatformServices(SynchronizationContext mainThread)
            {
                _mainThread = mainThread;
            }

            public bool IsInvokeRequired
            {
                get { return SynchronizationContext.Current != _mainThread; }
            }

            public OSAppTheme RequestedTheme
            {
                // The theme is always dark here; Android reports the system's current theme.
                get { return OSAppTheme.Dark; }
            }

            public string RuntimePlatform
            {
                get { return Device.Android; }
            }

            public void BeginInvokeOnMainThread(Action action)
            {
                _mainThread.Post(_ => action(), null);
            }

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => BeginInvokeOnMainThread(() =>
                {
                    if (callback())
                        timer.Change(interval, Timeout.InfiniteTimeSpan);
                    else
                        timer.Dispose();
                }), null, interval, Timeout.InfiniteTimeSpan);
            }

            public void OpenUriAction(Uri uri)
            {
                // The URI is only printed here; Android starts an activity to view it.
                Console.WriteLine("OPEN " + uri);
            }

            public Ticker CreateTicker()
            {
                return new NoTicker();
            }

            public Assembly[] GetAssemblies()
            {
                return AppDomain.CurrentDomain.GetAssemblies();
            }

            public string GetHash(string input)
            {
                return GetMD5Hash(input);
            }

            public string GetMD5Hash(string input)
            {
                return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
            }

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 12;
                    case NamedSize.Medium: return 16;
                    case NamedSize.Large: return 22;
                    default: return 14;
                }
            }

            public Color GetNamedColor(string name)
            {
                return Color.Default;
            }

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                return new HttpClient().GetStreamAsync(uri, cancellationToken);
            }

            public IIsolatedStorageFile GetUserStoreForApplication()
            {
                return new IsolatedStorageFile();
            }

            public void QuitApplication()
            {
            }

            /// <summary>
            /// Sizes are fixed by element type rather than measured as Android's renderers measure
            /// them. For example, a 5-character label at font size 22 asks for 50 by 44.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            {
                Size size;
                if (view is Label label)
                    size = new Size(10 * (label.Text ?? "").Length, 2 * label.FontSize);
                else if (view is Button button)
                    size = new Size(10 * (button.Text ?? "").Length + 40, 40);
                else if (view is Image)
                    size = new Size(160, 90);
                else if (view is WebView)
                    size = new Size(widthConstraint, heightConstraint);
                else
                    size = new Size(160, 40);
                return new SizeRequest(new Size(Math.Min(size.Width, widthConstraint), Math.Min(size.Height, heightConstraint)));
            }
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    using global::Android.App;

    public class FormsApplicationActivity : Activity
    {
        /// <summary>The running application; its MainPage is what the device shows.</summary>
        public Xamarin.Forms.Application Application { get; private set; }

        protected void LoadApplication(Xamarin.Forms.Application application)
        {
            // This only stores and installs the application; Android's activity also creates the
            // renderers and shows MainPage as its content.
            Application = application;
            Xamarin.Forms.Application.SetCurrentApplication(application);
        }
    }
}
