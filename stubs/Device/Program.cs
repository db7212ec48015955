// Stand-in for the phone (no Android device is here). It launches the app's MainLauncher
// activity through the Android stand-in, runs the app on one main thread, prints the page on
// screen and reads commands from standard input:
//   tap N, scroll N, end, sleep, resume, offline, online, screen, quit
// An optional first argument is the web service's base address.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using ixranor.Custon;
using Plugin.Connectivity;
using Xamarin.Forms;

namespace Phone
{
    // The phone's main thread: work posted to it runs in order, one item at a time.
    class MainLoop : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback, object)> queue = new BlockingCollection<(SendOrPostCallback, object)>();

        /// <summary>
        /// Work is queued for RunUntilIdle, unlike the base SynchronizationContext, which runs it
        /// on the thread pool.
        /// </summary>
        public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));

        public override void Send(SendOrPostCallback d, object state) => d(state);

        // Runs posted work until none has arrived for a while: the app's work for a command is done.
        public void RunUntilIdle()
        {
            while (queue.TryTake(out var item, 500))
            {
                try
                {
                    item.Item1(item.Item2);
                }
                catch (Exception e)
                {
                    Console.WriteLine("[crash] " + e.GetBaseException().Message);
                }
            }
        }
    }

    public static class Program
    {
        static readonly List<View> tappable = new List<View>();
        static readonly List<ScrollView> lists = new List<ScrollView>();

        static void Main(string[] args)
        {
            // The app's personal folder, where it keeps its database: $HOME/Documents on Linux.
            var home = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".phone", "br.gov.vallavo.criancas");
            Directory.CreateDirectory(Path.Combine(home, "Documents"));
            Environment.SetEnvironmentVariable("HOME", home);
            var loop = new MainLoop();
            SynchronizationContext.SetSynchronizationContext(loop);
            if (args.Length > 0)
                ixranor.Constants.UrlWebService = args[0];
            var launcher = typeof(ixranor.Droid.MainActivity).Assembly.GetTypes()
                .First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            loop.Post(_ => Android.App.Application.Context.StartActivity(launcher), null);
            loop.RunUntilIdle();
            PrintScreen();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                if (words[0] == "quit")
                    break;
                Console.WriteLine("> " + line.Trim());
                loop.Post(_ => Command(words), null);
                loop.RunUntilIdle();
                PrintScreen();
            }
        }

        static void Command(string[] words)
        {
            int n = words.Length > 1 && int.TryParse(words[1], out var i) ? i : 0;
            switch (words[0])
            {
                case "tap" when n >= 1 && n <= tappable.Count:
                    foreach (var tap in tappable[n - 1].GestureRecognizers.OfType<TapGestureRecognizer>())
                        tap.Command?.Execute(tap.CommandParameter);
                    break;
                case "scroll" when n >= 1 && n <= lists.Count:
                    lists[n - 1].SetScrolledPosition(lists[n - 1].ScrollX + 100, lists[n - 1].ScrollY);
                    break;
                case "end":
                    if (Android.Widget.VideoView.Current != null)
                        Android.Widget.VideoView.Current.OnCompletion();
                    else
                        foreach (var video in Visible(TopPage()).OfType<Rox.VideoView>().Where(v => v.VideoState == Rox.VideoStateType.Playing))
                            video.VideoState = Rox.VideoStateType.Stopped;
                    break;
                case "sleep":
                    CurrentActivity()?.Pause();
                    break;
                case "resume":
                    CurrentActivity()?.Resume();
                    break;
                case "offline":
                case "online":
                    CrossConnectivity.Current.IsConnected = words[0] == "online";
                    break;
                case "screen":
                    break;
                default:
                    Console.WriteLine("commands: tap N, scroll N, end, sleep, resume, offline, online, screen, quit");
                    break;
            }
        }

        static Activity CurrentActivity() => Activity.Started.LastOrDefault(a => !a.IsFinishing);

        public static Page TopPage() => (CurrentActivity() as Xamarin.Forms.Platform.Android.FormsAppCompatActivity)?.CurrentPage;

        // The elements a person sees: hidden ones and all inside them are left out.
        public static IEnumerable<Element> Visible(Element element)
        {
            if (element == null || element is VisualElement v && !v.IsVisible)
                yield break;
            yield return element;
            foreach (var child in ((IElementController)element).LogicalChildren.SelectMany(Visible))
                yield return child;
        }

        static void PrintScreen()
        {
            tappable.Clear();
            lists.Clear();
            var page = TopPage();
            if (page == null)
            {
                Console.WriteLine("== " + CurrentActivity()?.GetType().Name + " ==");
                return;
            }
            Console.WriteLine("== " + page.GetType().Name + " ==");
            foreach (var element in Visible(page))
            {
                string text = element switch
                {
                    Label label => label.Text,
                    Image image => "image " + Describe(image.Source),
                    ActivityIndicator spinner => spinner.IsRunning ? "(loading)" : null,
                    Rox.VideoView video => $"video {video.Source} ({video.VideoState})",
                    MyScrollView list => "list " + Add(lists, list),
                    _ => null,
                };
                if (element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                    text = $"[{Add(tappable, view)}] {text}";
                if (text != null)
                    Console.WriteLine("  " + text);
            }
        }

        static int Add<T>(List<T> list, T item)
        {
            list.Add(item);
            return list.Count;
        }

        public static string Describe(ImageSource source) => source switch
        {
            FileImageSource file => file.File,
            UriImageSource uri => uri.Uri?.ToString(),
            _ => "(none)",
        };
    }
}
