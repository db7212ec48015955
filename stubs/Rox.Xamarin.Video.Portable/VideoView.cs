// Stand-in for the Rox.Xamarin.Video package (not served here): a video view that is Playing
// once a source is set with AutoPlay, and Stopped when the phone says the video ended.
using System;
using Xamarin.Forms;

namespace Rox
{
    /// <summary>
    /// In this class only VideoState changes on its own: it turns Playing when Source is set to a
    /// non-null value while AutoPlay is already true, so AutoPlay has to be set before Source. Each
    /// state change prints a "[video] state source" line, and LoopPlay, FullScreen and
    /// ShowController are only stored.
    /// </summary>
    public enum VideoStateType
    {
        Stopped,
        Playing
    }

    public class VideoView : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(string), typeof(VideoView),
            propertyChanged: (view, oldValue, newValue) => { var v = (VideoView)view; if (v.AutoPlay && newValue != null) v.VideoState = VideoStateType.Playing; });

        public static readonly BindableProperty AutoPlayProperty = BindableProperty.Create(nameof(AutoPlay), typeof(bool), typeof(VideoView), false);

        public static readonly BindableProperty LoopPlayProperty = BindableProperty.Create(nameof(LoopPlay), typeof(bool), typeof(VideoView), false);

        public static readonly BindableProperty FullScreenProperty = BindableProperty.Create(nameof(FullScreen), typeof(bool), typeof(VideoView), false);

        public static readonly BindableProperty ShowControllerProperty = BindableProperty.Create(nameof(ShowController), typeof(bool), typeof(VideoView), false);

        public static readonly BindableProperty VideoStateProperty = BindableProperty.Create(nameof(VideoState), typeof(VideoStateType), typeof(VideoView), VideoStateType.Stopped,
            propertyChanged: (view, oldValue, newValue) => Console.WriteLine($"[video] {newValue.ToString().ToLowerInvariant()} {((VideoView)view).Source}"));

        public string Source
        {
            get => (string)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public bool AutoPlay
        {
            get => (bool)GetValue(AutoPlayProperty);
            set => SetValue(AutoPlayProperty, value);
        }

        public bool LoopPlay
        {
            get => (bool)GetValue(LoopPlayProperty);
            set => SetValue(LoopPlayProperty, value);
        }

        public bool FullScreen
        {
            get => (bool)GetValue(FullScreenProperty);
            set => SetValue(FullScreenProperty, value);
        }

        public bool ShowController
        {
            get => (bool)GetValue(ShowControllerProperty);
            set => SetValue(ShowControllerProperty, value);
        }

        public VideoStateType VideoState
        {
            get => (VideoStateType)GetValue(VideoStateProperty);
            set => SetValue(VideoStateProperty, value);
        }
    }
}
