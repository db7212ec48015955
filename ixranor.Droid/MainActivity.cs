/*
 * Starts the Android app: the activity runs in landscape and is not recreated on size or
 * orientation changes, sets up Xamarin.Forms, stores the screen size in dp on App, then hands over
 * to the shared App. The assembly attributes register the Android classes that
 * DependencyService.Get returns.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Xamarin.Forms;

[assembly: Dependency(typeof(ixranor.Droid.AudioService))]
[assembly: Dependency(typeof(ixranor.Droid.CloseApplication))]
[assembly: Dependency(typeof(ixranor.Droid.GAService))]
[assembly: Dependency(typeof(ixranor.Droid.PlayVideo))]
[assembly: Dependency(typeof(ixranor.Droid.SQLite_android))]
[assembly: Dependency(typeof(ixranor.Droid.Service.AppInfoService))]

namespace ixranor.Droid
{
    [Activity(Label = "Crianças", Icon = "@drawable/icon", Theme = "@style/MainTheme", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Landscape)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);

            // The pages size their thumbnails from the screen in dp.
            var metrics = Resources.DisplayMetrics;
            // Pixels over density, truncated: 1920x1080 at density 2 gives 960 by 540.
            App.ScreenWidth = (int)(metrics.WidthPixels / metrics.Density);
            App.SreenHeight = (int)(metrics.HeightPixels / metrics.Density);

            LoadApplication(new App());
        }
    }
}
