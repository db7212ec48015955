// Stand-in for Xamarin.Forms' Android platform (Forms.Init, FormsAppCompatActivity, renderers),
// used because no Android SDK or device is available here. Pages are not drawn: the platform keeps
// the shown main page and modal stack, sends them their Appearing/Disappearing events and prints
// the alerts they display.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Util;
using Xamarin.Forms.Internals;
using AndroidContext = Android.Content.Context;

namespace Xamarin.Forms
{
    public static class Forms
    {
        /// <summary>The Android context passed to Init.</summary>
        public static AndroidContext Context { get; private set; }

        public static void Init(AndroidContext activity, Android.OS.Bundle bundle)
        {
            Context = activity;
            Device.PlatformServices = new AndroidPlatformServices(SynchronizationContext.Current);
            // Always phone here; Xamarin.Forms on Android picks phone or tablet from the screen
            // size.
            Device.SetIdiom(TargetIdiom.Phone);
            Device.Info = new AndroidDeviceInfo(activity.Resources.DisplayMetrics);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
        }

        sealed class SystemResourcesProvider : ISystemResourcesProvider
        {
            /// <summary>
            /// Gives an empty dictionary here, while Xamarin.Forms on Android supplies device
            /// styles such as TitleStyle and BodyStyle.
            /// </summary>
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        sealed class AndroidDeviceInfo : DeviceInfo
        {
            readonly DisplayMetrics _metrics;

            public AndroidDeviceInfo(DisplayMetrics metrics)
            {
                _metrics = metrics;
                // Fixed at landscape here and never updated; on Android it follows the device's
                // rotation.
                CurrentOrientation = Internals.DeviceOrientation.Landscape;
            }

            public override Size PixelScreenSize => new Size(_metrics.WidthPixels, _metrics.HeightPixels);
            public override Size ScaledScreenSize => new Size(_metrics.WidthPixels / _metrics.Density, _metrics.HeightPixels / _metrics.Density);
            public override double ScalingFactor => _metrics.Density;
        }

        sealed class AndroidPlatformServices : IPlatformServices
        {
            static readonly HttpClient Http = new HttpClient();
            readonly SynchronizationContext _mainThread;

            public AndroidPlatformServices(SynchronizationContext mainThread) => _mainThread = mainThread;

            /// <summary>
            /// Always false here; on Android it is true off the main thread.
            /// </summary>
            public bool IsInvokeRequired => false;
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            public string RuntimePlatform => Device.Android;

            /// <summary>Posts to the main thread's SynchronizationContext, or runs inline when Init saw none.</summary>
            public void BeginInvokeOnMainThread(Action action)
            {
                // With no context, the action runs inline at once, unlike Android, which always
                // queues it on the main looper.
                if (_mainThread == null)
                    action();
                else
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

            public Ticker CreateTicker() => new TimerTicker(this);
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public string GetHash(string input) => GetMD5Hash(input);
            public string GetMD5Hash(string input) => Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(input)));
            public Color GetNamedColor(string name) => Color.Default;

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
            {
                NamedSize.Micro => 10,
                NamedSize.Small => 12,
                NamedSize.Medium => 17,
                NamedSize.Large => 22,
                _ => 14,
            };

            /// <summary>Nothing is measured natively; every native view asks for the same small size.</summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
                new SizeRequest(new Size(Math.Min(40, widthConstraint), Math.Min(40, heightConstraint)));

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Http.GetStreamAsync(uri, cancellationToken);
            public IIsolatedStorageFile GetUserStoreForApplication() => new AppStorage();
            /// <summary>
            /// Only prints the address; Xamarin.Forms on Android opens it in another app with a
            /// view intent.
            /// </summary>
            public void OpenUriAction(Uri uri) => Console.WriteLine($"[uri] open {uri}");
            public void QuitApplication() => throw new NotSupportedException("Quitting is done by finishing the activities");
        }

        /// <summary>The app's own storage: a folder in its personal folder (Forms caches images there).</summary>
        sealed class AppStorage : IIsolatedStorageFile
        {
            static string Full(string path) => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".appstorage", path);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult<DateTimeOffset>(File.GetLastWriteTimeUtc(Full(path)));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(File.Open(Full(path), mode, access));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(File.Open(Full(path), mode, access, share));
        }

        /// <summary>Animation ticks every 16 ms on the main thread while enabled.</summary>
        sealed class TimerTicker : Ticker
        {
            readonly AndroidPlatformServices _services;
            Timer _timer;

            public TimerTicker(AndroidPlatformServices services) => _services = services;

            protected override void EnableTimer() =>
                _timer ??= new Timer(_ => _services.BeginInvokeOnMainThread(() => SendSignals()), null, 16, 16);

            protected override void DisableTimer()
            {
                _timer?.Dispose();
                _timer = null;
            }
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public class VisualElementRenderer<TElement> : global::Android.Views.View where TElement : VisualElement
    {
        int _width, _height;

        protected AndroidContext Context => Forms.Context ?? global::Android.App.Application.Context;

        public TElement Element { get; private set; }

        public void SetElement(TElement element)
        {
            var old = Element;
            Element = element;
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }

        /// <summary>Places the view; a change of size is reported to OnSizeChanged.</summary>
        public void Layout(int l, int t, int r, int b)
        {
            int oldw = _width, oldh = _height;
            _width = r - l;
            _height = b - t;
            if (_width != oldw || _height != oldh)
                OnSizeChanged(_width, _height, oldw, oldh);
        }

        public virtual void Draw(global::Android.Graphics.Canvas canvas) { }
    }

    /// <summary>
    /// The activity hosting a Xamarin.Forms application: shows its main page and the modal pages
    /// pushed over it, and answers their alerts as if OK were tapped.
    /// </summary>
    public class FormsAppCompatActivity : global::Android.App.Activity, INavigation
    {
        readonly List<Page> _modals = new List<Page>();
        Application _app;
        Page _mainPage;
        bool _paused;

        /// <summary>The page on screen: the top modal page, else the main page.</summary>
        public Page CurrentPage => _modals.Count > 0 ? _modals[^1] : _mainPage;

        public void LoadApplication(Application app)
        {
            _app = app;
            app.NavigationProxy.Inner = this;
            app.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(Application.MainPage)) ShowMainPage(); };
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, OnAlert);
            ShowMainPage();
            app.SendStart();
        }

        /// <summary>Replaces what is shown (the modal pages too, as a new root does) by the app's MainPage.</summary>
        void ShowMainPage()
        {
            CurrentPage?.SendDisappearing();
            foreach (var page in _modals.Append(_mainPage).Where(p => p != null))
                page.IsPlatformEnabled = false;
            _modals.Clear();
            _mainPage = _app.MainPage;
            if (_mainPage == null)
                return;
            _mainPage.IsPlatformEnabled = true;
            _mainPage.SendAppearing();
        }

        void OnAlert(Page sender, AlertArguments args)
        {
            // Only the pages shown here display alerts.
            if (sender != _mainPage && !_modals.Contains(sender))
                return;
            // Prints the alert and reports OK without waiting, unlike Android, which shows a
            // dialog and waits for the user's tap.
            Console.WriteLine($"[alert] {args.Title}: {args.Message} ({args.Accept ?? args.Cancel})");
            args.SetResult(true);
        }

        protected override void OnPause()
        {
            base.OnPause();
            _paused = true;
            _app?.SendSleep();
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (!_paused)
                return;
            _paused = false;
            _app?.SendResume();
        }

        public IReadOnlyList<Page> ModalStack => _modals.ToList();
        public IReadOnlyList<Page> NavigationStack => Array.Empty<Page>();

        public Task PushModalAsync(Page page) => PushModalAsync(page, true);

        public Task PushModalAsync(Page page, bool animated)
        {
            ((NavigationProxy)page.Navigation).Inner = _app.NavigationProxy;
            CurrentPage?.SendDisappearing();
            _modals.Add(page);
            page.IsPlatformEnabled = true;
            page.SendAppearing();
            // Ignores animated, so no transition plays and the task is already complete.
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync() => PopModalAsync(true);

        public Task<Page> PopModalAsync(bool animated)
        {
            if (_modals.Count == 0)
                throw new InvalidOperationException("There is no modal page to pop");
            var page = _modals[^1];
            _modals.RemoveAt(_modals.Count - 1);
            page.IsPlatformEnabled = false;
            page.SendDisappearing();
            CurrentPage?.SendAppearing();
            return Task.FromResult(page);
        }

        void INavigation.InsertPageBefore(Page page, Page before) => throw NotModal();
        Task<Page> INavigation.PopAsync() => throw NotModal();
        Task<Page> INavigation.PopAsync(bool animated) => throw NotModal();
        Task INavigation.PopToRootAsync() => throw NotModal();
        Task INavigation.PopToRootAsync(bool animated) => throw NotModal();
        Task INavigation.PushAsync(Page page) => throw NotModal();
        Task INavigation.PushAsync(Page page, bool animated) => throw NotModal();
        void INavigation.RemovePage(Page page) => throw NotModal();

        /// <summary>
        /// Xamarin.Forms on Android also refuses these outside a NavigationPage, but throws an
        /// InvalidOperationException instead.
        /// </summary>
        static NotSupportedException NotModal() => new NotSupportedException("The platform only navigates modally; use a NavigationPage");
    }
}
