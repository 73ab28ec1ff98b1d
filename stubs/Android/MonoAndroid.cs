// Stand-in for Mono.Android (Xamarin.Android's binding of the Android SDK), which no registry serves:
// only the members that the app and the device stand-in (stubs/Host) call. Shared preferences are kept
// in a JSON file under the device's data folder (ANDROID_DATA_DIR), the network answers the device's switch.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers { get; set; }
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.Content
{
    public class Context
    {
        public const string ConnectivityService = "connectivity";

        public virtual Context ApplicationContext
        {
            get { return Android.App.Application.Context ?? this; }
        }

        public object GetSystemService(string name)
        {
            return name == ConnectivityService ? new Android.Net.ConnectivityManager() : null;
        }
    }

    /// <summary>The device's data folder: ANDROID_DATA_DIR, else a folder in the system's temp folder.</summary>
    static class DeviceData
    {
        public static string Folder
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("ANDROID_DATA_DIR");
                return string.IsNullOrEmpty(folder) ? Path.Combine(Path.GetTempPath(), "fenrito-android-data") : folder;
            }
        }
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        bool Commit();
    }
}

namespace Android.App
{
    using Android.Content;
    using Android.OS;

    public class Application : Context
    {
        /// <summary>The application's context; the device sets it when it boots.</summary>
        public static Context Context { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class Activity : Context
    {
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        /// <summary>What the device calls to launch the activity.</summary>
        public void PerformCreate(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
        }
    }
}

namespace Android.Preferences
{
    using Android.Content;

    public static class PreferenceManager
    {
        public static ISharedPreferences GetDefaultSharedPreferences(Context context)
        {
            return new SharedPreferences(Path.Combine(DeviceData.Folder, "shared_prefs", "default.json"));
        }

        class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
        {
            readonly string _file;
            readonly Dictionary<string, string> _values;

            public SharedPreferences(string file)
            {
                _file = file;
                _values = File.Exists(file)
                    ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
                    : new Dictionary<string, string>();
            }

            public string GetString(string key, string defValue)
            {
                return _values.TryGetValue(key, out var value) ? value : defValue;
            }

            public ISharedPreferencesEditor Edit()
            {
                return this;
            }

            public ISharedPreferencesEditor PutString(string key, string value)
            {
                _values[key] = value;
                return this;
            }

            public bool Commit()
            {
                Directory.CreateDirectory(Path.GetDirectoryName(_file));
                File.WriteAllText(_file, JsonSerializer.Serialize(_values));
                return true;
            }
        }
    }
}

namespace Android.Net
{
    public class ConnectivityManager
    {
        /// <summary>The device's network switch (the device stand-in's `network off|on`).</summary>
        public static bool DeviceNetworkOn { get; set; } = true;

        /// <summary>Null while the device has no network, as on Android.</summary>
        public NetworkInfo ActiveNetworkInfo
        {
            get { return DeviceNetworkOn ? new NetworkInfo() : null; }
        }
    }

    public class NetworkInfo
    {
        public bool IsConnected
        {
            get { return ConnectivityManager.DeviceNetworkOn; }
        }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public byte R { get; private set; }
        public byte G { get; private set; }
        public byte B { get; private set; }
        public byte A { get; private set; }

        public static Color Rgb(int red, int green, int blue)
        {
            return new Color { R = (byte)red, G = (byte)green, B = (byte)blue, A = 255 };
        }
    }
}
