// Stand-in for the Android device's APIs (Android.Media), used because no Android SDK or device is
// available here. Sound is not decoded: what a player plays, pauses or stops is printed.
using System;
using System.IO;

namespace Android.Media
{
    public class MediaPlayer
    {
        enum State { Idle, Prepared, Playing, Paused, Released }

        State _state;
        string _name;

        public event EventHandler Prepared;

        public bool Looping { get; set; }
        public bool IsPlaying => _state == State.Playing;

        public void SetDataSource(Java.IO.FileDescriptor fd, long offset, long length) => _name = Path.GetFileName(fd.Path);

        public void SetDataSource(string path) => _name = path.Contains("://") ? path : Path.GetFileName(path);

        /// <summary>Prepares synchronously, then raises Prepared.</summary>
        public void Prepare()
        {
            _state = State.Prepared;
            Prepared?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Returns at once; the source is prepared on another thread, unless released first.</summary>
        public void PrepareAsync() => System.Threading.Tasks.Task.Run(() =>
        {
            lock (this)
                if (_state != State.Released)
                    Prepare();
        });

        public void Start()
        {
            if (_state != State.Prepared && _state != State.Paused)
                return;
            _state = State.Playing;
            Console.WriteLine($"[sound] play {_name}" + (Looping ? " (loop)" : ""));
        }

        public void Pause()
        {
            if (_state != State.Playing)
                return;
            _state = State.Paused;
            Console.WriteLine($"[sound] pause {_name}");
        }

        /// <summary>Frees the player: what it plays stops, and it plays no more.</summary>
        public void Release()
        {
            lock (this)
            {
                if (_state == State.Playing)
                    Console.WriteLine($"[sound] stop {_name}");
                _state = State.Released;
            }
        }

        /// <summary>Back to idle: a new data source can be set.</summary>
        public void Reset()
        {
            _state = State.Idle;
            _name = null;
        }
    }
}
