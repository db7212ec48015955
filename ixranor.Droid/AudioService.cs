using Android.Content.Res;
using Android.Media;
using Android.App;
using Android.Content;

namespace ixranor.Droid
{
    /// <summary>
    /// Keeps one player for sound effects and one for looping background music; every call stores
    /// the on/off flag it is given.
    /// </summary>
    public class AudioService : IAudio
    {
        MediaPlayer _backgroundMusic;
        MediaPlayer _soundEffect;

        public bool MusicOn { get; set; } = true;

        /// <summary>
        /// Play an Audio, interrupting anything else that's playing through it.
        /// </summary>
        public void PlayAudioFile(string fileName, bool musicOn)
        {
            MusicOn = musicOn;

            if (!MusicOn)
            {
                return;
            }

            //If there was an incidental noise happening, reset it.
            if (_soundEffect == null)
            {
                _soundEffect = new MediaPlayer();
                _soundEffect.Prepared += (s, e) => {
                    _soundEffect.Start();
                };
            }
            else
            {
                // Reset returns the reused player to idle so a new data source can be set.
                _soundEffect.Reset();
            }
            // fileName is a path inside the app's assets, not on the file system.
            AssetFileDescriptor afd = Application.Context.Assets.OpenFd(fileName);

            _soundEffect.SetDataSource(afd.FileDescriptor, afd.StartOffset, afd.Length);
            afd.Close();
            _soundEffect.Prepare();

        }

        /// <summary>
        /// Usado para iniciar a reprodução de som de fundo.
        /// </summary>
        public void PlayBackgroundMusic(string fileName, bool musicOn)
        {
            MusicOn = musicOn;

            if (!MusicOn)
            {
                return;
            }

            if (_backgroundMusic == null)
            {
                _backgroundMusic = new MediaPlayer();
            }
            else
            {
                // Once the player exists it is only resumed; the fileName of later calls is
                // ignored.
                _backgroundMusic.Start();
                return;
            }

            // Looping restarts the track at its end until it is paused.
            _backgroundMusic.Looping = true;
            AssetFileDescriptor afd = Application.Context.Assets.OpenFd(fileName);

            _backgroundMusic.Prepared += (s, e) => {
                _backgroundMusic.Start();
            };
            _backgroundMusic.SetDataSource(afd.FileDescriptor, afd.StartOffset, afd.Length);
            afd.Close();
            _backgroundMusic.Prepare();
        }

        /// <summary>
        /// Usado para retomar a reprodução de som de fundo.
        /// </summary>
        public void RestartBackgroundMusic(bool musicOn)
        {
            MusicOn = musicOn;

            if (!MusicOn)
            {
                return;
            }
            // Expects PlayBackgroundMusic to have created the player first.
            _backgroundMusic.Start();
        }

        /// <summary>
        /// Usado para pausar a reprodução de som de fundo 
        /// </summary>
        public void SuspendBackgroundMusic()
        {
            if (_backgroundMusic != null)
            {
                // Pause keeps the playback position, so a later Start resumes from there.
                _backgroundMusic.Pause();
            }
        }
    }
}
