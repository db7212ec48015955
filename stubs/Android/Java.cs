// Stand-in for the Android device's APIs (Java.IO, Android.OS, Android.Runtime), used because no
// Android SDK or device is available here.
using System;

namespace Java.IO
{
    /// <summary>An open file of the app package; here it names the file by its path.</summary>
    public class FileDescriptor
    {
        public FileDescriptor(string path) => Path = path;

        public string Path { get; }
    }
}

namespace Android.OS
{
    /// <summary>Saved instance state; this device never restores state, so it carries nothing.</summary>
    public class Bundle
    {
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>
        /// Renumbers the ids of library resources merged into the app. The app has no library
        /// resources to renumber, so there is nothing to do.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}
