/*
 * Services the shared code gets from DependencyService: sound effects and background music, video
 * playback, closing the app, page tracking and the SQLite connection.
 */
using SQLite;

namespace ixranor
{
    public interface IAudio
    {
        void PlayAudioFile(string fileName, bool musicOn);
        void PlayBackgroundMusic(string fileName, bool musicOn);
        void RestartBackgroundMusic(bool musicOn);
        void SuspendBackgroundMusic();
    }

    public interface IPlayVideo
    {
        void playVid(string url);
    }

    public interface ICloseApplication
    {
        void closeApplication();
    }

    public interface IGAService
    {
        void Track_App_Page(string PageNameToTrack);
    }

    public interface ILocalDataBase
    {
        SQLiteConnection GetConnection();
    }
}
