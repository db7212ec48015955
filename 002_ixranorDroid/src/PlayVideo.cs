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
            mediaPlayer = new Android.Media.MediaPlayer();
            mediaPlayer.SetDataSource(url);
            // Prepare blocks until the source is ready, so Start can follow directly.
            mediaPlayer.Prepare();
            mediaPlayer.Start();
        }
    }
}
