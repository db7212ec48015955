namespace ixranor
{
    public static class Constants
    {
        // Sound files in the Android assets.
        public const string onTapVideoSound = "tap.mp3";
        public const string onBackgroundSound = "background.mp3";
        public const string onButtonSound = "button.mp3";
        public const string onScrollSound = "scroll.mp3";

        // Base address of the catalog web service; by default the stub server on this machine.
        public static string UrlWebService = "http://127.0.0.1:5080/";
    }
}
