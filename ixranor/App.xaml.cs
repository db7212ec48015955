/*
 * Bootstraps the Prism application: it registers the pages that can be navigated to, and on
 * initialization it gets a SQLite connection from a platform service, configures Google Analytics
 * and opens MainPage. Lifecycle hooks suspend background music on sleep and restart it on resume
 * when MusicOn is set, while OnStart starts App Center analytics and crash reporting.
 */
using System;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Plugin.GoogleAnalytics;
using Prism;
using Prism.DryIoc;
using Prism.Ioc;
using ixranor.Interface;
using ixranor.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ixranor {
  public partial class App : PrismApplication {

    public bool MusicOn { get; set; }

    public static int ScreenWidth;
    public static int SreenHeight;

    public SQLite.SQLiteConnection Conexao;
    public AssistidoDAO DAO;

    public App()
        : this(null) {
    }

    public App(IPlatformInitializer initializer)
        : base(initializer) {

    }

    /// <summary>
    /// The connection is obtained before navigation, so pages reached from MainPage can use
    /// Conexao.
    /// </summary>
    protected async override void OnInitialized() {
      Conexao = DependencyService.Get<ILocalDataBase>().GetConnection();
      InitializeComponent();

      InitGoogleAnalytics();

      await NavigationService.NavigateAsync("MainPage");
    }

    /// <summary>
    /// Navigating to "MainPage" in OnInitialized works only because the page is registered here.
    /// </summary>
    protected override void RegisterTypes(Prism.Ioc.IContainerRegistry containerRegistry) {
      containerRegistry.RegisterForNavigation<NavigationPage>();
      containerRegistry.RegisterForNavigation<MainPage>();
      containerRegistry.RegisterForNavigation<PlayerPage>();
      containerRegistry.RegisterForNavigation<SeriesPage>();
    }

    protected override void OnResume() {
      base.OnResume();
      // Music restarts only when MusicOn is true, but OnSleep suspends it every time.
      if (MusicOn) {
        DependencyService.Get<IAudio>().RestartBackgroundMusic(MusicOn);
      }
    }

    protected override void OnSleep() {
      DependencyService.Get<IAudio>().SuspendBackgroundMusic();
      base.OnSleep();
    }

    private void InitGoogleAnalytics() {
      GoogleAnalytics.Current.Config.TrackingId = "UA-XXXXXXXX-X";
      GoogleAnalytics.Current.Config.AppId = "YOUR_GA_APP_ID";
      GoogleAnalytics.Current.Config.AppName = "Example Kids Channel";
      // The version comes from the platform service, so tracking reports the installed build.
      GoogleAnalytics.Current.Config.AppVersion = DependencyService.Get<IAppInfoService>().GetAppVersion();

      GoogleAnalytics.Current.InitTracker();
    }

    protected override void OnStart() {
      base.OnStart();

      AppCenter.Start("ios=YOUR_IOS_APP_SECRET;android=YOUR_ANDROID_APP_SECRET",
         typeof(Analytics), typeof(Crashes));

    }
  }
}
