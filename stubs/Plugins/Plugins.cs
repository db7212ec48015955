// Stand-ins for Xam.Plugin.Connectivity, Plugin.GoogleAnalytics and Microsoft.AppCenter (none
// is served here). Connectivity is the phone's network state, which the phone changes; analytics
// and App Center record and print what the app sends, with no network.
using System;
using System.Collections.Generic;
using System.Linq;
using Plugin.Connectivity.Abstractions;
using Plugin.GoogleAnalytics.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    public class ConnectivityChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }
}

namespace Plugin.Connectivity
{
    public class Connectivity
    {
        bool _isConnected = true;

        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        /// <summary>
        /// In this stub IsConnected can be set, and ConnectivityChanged is raised only when the
        /// value actually changes. In Xam.Plugin.Connectivity, IsConnected is read-only and follows
        /// the device's real network state.
        /// </summary>
        public bool IsConnected
        {
            get => _isConnected;
            set
            {
                if (_isConnected == value)
                    return;
                _isConnected = value;
                ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = value });
            }
        }
    }

    public static class CrossConnectivity
    {
        public static Connectivity Current { get; } = new Connectivity();
    }
}

namespace Plugin.GoogleAnalytics.Abstractions
{
    public class TrackerConfig
    {
        public string TrackingId { get; set; }
        public string AppId { get; set; }
        public string AppName { get; set; }
        public string AppVersion { get; set; }
    }

    public class Tracker
    {
        public readonly List<string> Views = new List<string>();
        readonly TrackerConfig _config;

        public Tracker(TrackerConfig config)
        {
            _config = config;
        }

        public void SendView(string screenName)
        {
            Views.Add(screenName);
            Console.WriteLine($"[analytics] {_config.AppName} {_config.AppVersion}: {screenName}");
        }
    }
}

namespace Plugin.GoogleAnalytics
{
    public class GoogleAnalytics
    {
        public static GoogleAnalytics Current { get; } = new GoogleAnalytics();

        public TrackerConfig Config { get; } = new TrackerConfig();

        public Tracker Tracker { get; private set; }

        public void InitTracker()
        {
            Tracker = new Tracker(Config);
            Console.WriteLine($"[analytics] tracker {Config.TrackingId} for {Config.AppName} {Config.AppVersion}");
        }
    }
}

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        // The secret string holds one "platform=secret" pair per platform; this phone is Android.
        public static void Start(string appSecret, params Type[] services)
        {
            var secret = appSecret.Split(';').Select(p => p.Split('=')).First(p => p[0] == "android")[1];
            Console.WriteLine($"[appcenter] {string.Join(", ", services.Select(s => s.Name))} started with {secret}");
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics
    {
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
    }
}
