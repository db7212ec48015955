using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using ixranor.Droid;
using ixranor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ixranor.Tests
{
    /// <summary>
    /// Starts the app as the phone does: the launcher activity plays the intro video to its end,
    /// then MainActivity loads the app. The catalog server runs in this process, and each start
    /// gets a new personal folder ($HOME/Documents on Linux), so a new watched-videos table.
    /// </summary>
    public class AppHost
    {
        public static readonly string ServerUrl = StartServer();
        readonly StringWriter output = new StringWriter();
        public readonly App App;

        static string StartServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            VideoServer.CatalogServer.Start(port);
            return $"http://127.0.0.1:{port}/";
        }

        public AppHost(string url = null)
        {
            // The app of an earlier test goes to sleep and is closed, as when the phone kills it.
            var earlier = Activity.Started.LastOrDefault(a => !a.IsFinishing);
            earlier?.Pause();
            earlier?.FinishAffinity();
            if (earlier != null)
                MessagingCenter.Unsubscribe<Page, AlertArguments>(earlier, Page.AlertSignalName);

            // The app runs outside the test runner's context, which would wait for the alerts
            // of the earlier tests' pages, never shown.
            SynchronizationContext.SetSynchronizationContext(null);
            Constants.UrlWebService = url ?? ServerUrl;
            var home = Directory.CreateTempSubdirectory().FullName;
            Directory.CreateDirectory(Path.Combine(home, "Documents"));
            Environment.SetEnvironmentVariable("HOME", home);
            Plugin.Connectivity.CrossConnectivity.Current.IsConnected = true;
            Console.SetOut(TextWriter.Synchronized(output));
            Android.App.Application.Context.StartActivity(typeof(SplashActivity));
            Android.Widget.VideoView.Current.OnCompletion();
            App = (App)Xamarin.Forms.Application.Current;
        }

        public MainPageViewModel Main => (MainPageViewModel)App.MainPage.BindingContext;

        public Activity Activity => Activity.Started.Last();

        public Page Top => Phone.Program.TopPage();

        public string Printed => output.ToString();

        public int Count(string line) => Printed.Split('\n').Count(l => l.TrimEnd() == line);

        public List<string> Labels => Phone.Program.Visible(Top).OfType<Label>().Select(l => l.Text).ToList();

        public List<string> Images => Phone.Program.Visible(Top).OfType<Image>().Select(i => Phone.Program.Describe(i.Source)).ToList();

        // Waits for the app's work on other threads; the page may change while it is read.
        public static void Until(Func<bool> condition)
        {
            bool Holds()
            {
                try
                {
                    return condition();
                }
                catch (InvalidOperationException)
                {
                    return false;
                }
            }
            for (int i = 0; i < 200 && !Holds(); i++)
                Thread.Sleep(50);
            Assert.True(condition());
        }

        // Plays a video from the main page to its end, as a person watching it.
        public async Task PlayToEnd(int id)
        {
            await Main.RunVideoPlayer(new Models.Video { Id = id });
            Top.FindByName<Rox.VideoView>("VideoView").VideoState = Rox.VideoStateType.Stopped;
            Until(() => Top is Views.MainPage);
        }
    }
}
