using Android.Widget;
using Android.Content;
using ixranor.Droid;

namespace ixranor.Droid
{
    public class PlayVideo: IPlayVideo
    {
        Android.Media.MediaPlayer mediaPlayer;
        public void playVid(string url)
        {
            // The video played before is let go, so one player at a time holds the media.
            mediaPlayer?.Release();
            mediaPlayer = new Android.Media.MediaPlayer();
            mediaPlayer.SetDataSource(url);
            // PrepareAsync does not wait for the network; Start follows once the source is ready.
            mediaPlayer.Prepared += (s, e) => ((Android.Media.MediaPlayer)s).Start();
            mediaPlayer.PrepareAsync();
        }
    }
}
