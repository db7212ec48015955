// Stand-in for the Android device's APIs (Android.Views, Android.Widget), used because no Android
// SDK or device is available here. Videos are not decoded: playing is recorded and printed, and
// the phone reports the end of a video through VideoView.OnCompletion().
using System;
using System.IO;
using Android.Content;

namespace Android.Views
{
    public class View
    {
        /// <summary>The name of the view's android:id in its layout ("@+id/videoView" gives "videoView").</summary>
        internal string IdName { get; set; }
    }
}

namespace Android.Widget
{
    public class MediaController
    {
        public MediaController(Context context) { }
    }

    public class VideoView : Android.Views.View
    {
        readonly Context _context;
        string _path;
        string _name;

        public VideoView(Context context) => _context = context;

        /// <summary>The video view now playing, or null.</summary>
        public static VideoView Current { get; private set; }

        public event EventHandler Completion;

        /// <summary>
        /// Sets the video. "android.resource://&lt;package&gt;/&lt;id&gt;" names a raw resource of this
        /// app by its numeric id; any other path is kept as given.
        /// </summary>
        public void SetVideoPath(string path)
        {
            const string scheme = "android.resource://";
            _path = _name = path;
            if (!path.StartsWith(scheme, StringComparison.Ordinal))
                return;
            string[] parts = path.Substring(scheme.Length).Split('/');
            if (parts.Length != 2 || parts[0] != _context.PackageName || !int.TryParse(parts[1], out int id))
                throw new FileNotFoundException($"No such resource: {path}");
            string name = AppFiles.ResourceName(_context, "Raw", id) ?? throw new FileNotFoundException($"No raw resource with id {id}: {path}");
            _path = AppFiles.ResourceFile("raw", name);
            _name = Path.GetFileName(_path);
        }

        public void Start()
        {
            Console.WriteLine($"[video] playing {_name}");
            Current = this;
        }

        /// <summary>The video has played to its end.</summary>
        public void OnCompletion()
        {
            Console.WriteLine($"[video] ended {_name}");
            if (Current == this)
                Current = null;
            Completion?.Invoke(this, EventArgs.Empty);
        }
    }
}
