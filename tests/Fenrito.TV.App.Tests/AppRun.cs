/*
 * Sets up one app start per test: a free loopback port, the settings as process environment
 * variables, optional stored credentials, captured console output, the in-process web services and
 * a booted device. Tests drive it with Do, read Screen, Output and StoredCredentials, then dispose
 * it. These settings and the console are process-wide, so runs must not overlap, which the
 * assembly attribute turning off test parallelization keeps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Android.Preferences;
using Fenrito.TV.Host;
using Fenrito.TV.Server;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Fenrito.TV.App.Tests
{
    /// <summary>
    /// One start of the app as stubs/run makes it: the web services in-process on a free port, the
    /// settings pointed at them, a device data folder of its own, and the device driven by commands.
    /// </summary>
    public sealed class AppRun : IDisposable
    {
        /// <summary>
        /// Matches what signing in as the data user with ID 7001 stores, so a default run starts as
        /// a user the server accepts posts from.
        /// </summary>
        public const string Anna = "{\"ID\":\"7001\",\"Username\":\"anna@example.com\"}";

        readonly TextWriter _console = Console.Out;
        readonly StringWriter _output = new StringWriter();
        readonly string _dataFolder = Path.Combine(Path.GetTempPath(), "fenrito-test-" + Guid.NewGuid().ToString("N"));

        public WebServices Server { get; private set; }
        public TVDevice Device { get; private set; }

        public AppRun(string p_StoredCredentials = Anna, bool p_ServerUp = true, bool p_Boot = true)
        {
            // Port 0 makes the system pick a free port; stopping the listener frees it for
            // WebServices to listen on.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            // WebServices reads the name, password and token from these variables on each request,
            // so the app and the server sign and check with the same values.
            var settings = new Dictionary<string, string>
            {
                ["FENRITO_API_URL"] = "http://127.0.0.1:" + port,
                ["FENRITO_API_USERNAME"] = "tv-app",
                ["FENRITO_API_PASSWORD"] = "tv-app-secret",
                ["BRIGHTCOVE_API_URL"] = "http://127.0.0.1:" + port + "/services/library",
                ["BRIGHTCOVE_TOKEN"] = "library-token",
                ["FEATURE_PLAYLIST_ID"] = "4300000000001",
                ["KYKTV_URL"] = "http://kyk.example.com/video/",
                ["ANDROID_DATA_DIR"] = _dataFolder,
            };
            foreach (var setting in settings)
                Environment.SetEnvironmentVariable(setting.Key, setting.Value);

            // Null skips the write, for runs that must start on the login page.
            if (p_StoredCredentials != null)
                PreferenceManager.GetDefaultSharedPreferences(null).Edit().PutString("Credentials", p_StoredCredentials).Commit();

            Console.SetOut(_output);
            // Built even when not started, so Dispose and Statuses still work; unstarted, the port
            // goes unanswered and requests fail.
            Server = new WebServices(port);
            if (p_ServerUp)
                Server.Start();

            if (p_Boot)
            {
                Device = new TVDevice();
                Device.Boot();
            }
        }

        public string Output
        {
            get { return _output.ToString(); }
        }

        public string Screen
        {
            get { return Device.Screen(); }
        }

        public string StoredCredentials
        {
            get { return PreferenceManager.GetDefaultSharedPreferences(null).GetString("Credentials", null); }
        }

        /// <summary>Carries out the commands; gives what the device printed meanwhile.</summary>
        public string Do(params string[] p_Commands)
        {
            // Returns only the text printed during these commands, by noting the output length
            // first.
            var start = _output.ToString().Length;
            foreach (var command in p_Commands)
                Device.Execute(command);
            return _output.ToString().Substring(start);
        }

        public int CountOf(string p_Text)
        {
            // Counts matching lines, not occurrences of the text.
            return Screen.Split('\n').Count(line => line.Contains(p_Text));
        }

        public void Dispose()
        {
            Device?.Dispose();
            Server.Dispose();
            Console.SetOut(_console);
            if (Directory.Exists(_dataFolder))
                Directory.Delete(_dataFolder, true);
        }
    }
}
