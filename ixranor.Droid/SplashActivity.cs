/*
 * Launcher activity that plays a bundled splash video in landscape and opens the main activity
 * when playback ends. NoHistory keeps the splash out of the back stack, so pressing back from the
 * main screen does not return to it.
 */
using Android.App;
using Android.OS;
using Android.Widget;

namespace ixranor.Droid
{
    [Activity(Label = "Crianças", MainLauncher = true, Icon = "@drawable/icon", RoundIcon = "@drawable/ic_launcher_round"
, Theme = "@style/SplashTheme", NoHistory = true, ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation, ScreenOrientation = Android.Content.PM.ScreenOrientation.Landscape)]
    public class SplashActivity : Activity
    {
        private VideoView _videoView;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.SplashScreen);

            _videoView = FindViewById<VideoView>(Resource.Id.videoView);
            MediaController controller = new MediaController(this);
            string Package = "br.gov.vallavo.criancas";
            string uriPath = "android.resource://" + Package + "/";
            int Id = Resource.Raw.splashvideo;
            // The URI ends in the raw resource's numeric id, which the android.resource scheme
            // resolves to the bundled video file.
            string url = uriPath + Id;

            _videoView.SetVideoPath(url);
            _videoView.Start();
            _videoView.Completion += (object sender, System.EventArgs e) =>
            {
            StartActivity(typeof(MainActivity));
            };
        }
    }
}
