// Stand-in for the Android device's APIs (Android.Content and its Res/PM namespaces), used because
// no Android SDK or device is available here. The app's files sit in AppContext.BaseDirectory:
// AndroidManifest.xml, Assets/<name> and Resources/<kind>/<name>.<ext>.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Util;

namespace Android.Content
{
    public class Context
    {
        static readonly Resources SharedResources = new Resources();

        public string PackageName => AppFiles.Manifest.Root.Attribute("package").Value;
        public PackageManager PackageManager { get; } = new PackageManager();
        public AssetManager Assets { get; } = new AssetManager();
        public Resources Resources => SharedResources;

        public void StartActivity(Type type) => Activity.Launch(this, type);
    }

    /// <summary>Finds the app's files and maps its numeric resource ids to names.</summary>
    internal static class AppFiles
    {
        public static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        static XDocument _manifest;

        public static XDocument Manifest =>
            _manifest ??= XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml"));

        /// <summary>The file Resources/&lt;kind&gt;/&lt;name&gt;.* ; throws when there is none.</summary>
        public static string ResourceFile(string kind, string name)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", kind);
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").OrderBy(f => f).FirstOrDefault() : null;
            return file ?? throw new FileNotFoundException($"No resource file Resources/{kind}/{name}.*");
        }

        /// <summary>
        /// The lower-cased name of the field holding <paramref name="id"/> in the nested class
        /// <paramref name="kind"/> (Layout, Id, Raw) of the generated Resource class of the
        /// owner's assembly, or null.
        /// </summary>
        public static string ResourceName(object owner, string kind, int id)
        {
            var nested = owner.GetType().Assembly.GetTypes().FirstOrDefault(t => t.Name == "Resource" && !t.IsNested)?.GetNestedType(kind);
            var field = nested?.GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(f => f.FieldType == typeof(int) && (int)f.GetValue(null) == id);
            return field?.Name.ToLowerInvariant();
        }
    }
}

namespace Android.Content.Res
{
    public class AssetFileDescriptor
    {
        public Java.IO.FileDescriptor FileDescriptor { get; init; }
        public long StartOffset { get; init; }
        public long Length { get; init; }

        /// <summary>The player keeps its own copy of the descriptor, so the app may close this one.</summary>
        public void Close()
        {
        }
    }

    public class AssetManager
    {
        /// <summary>Opens the packaged asset Assets/&lt;name&gt;.</summary>
        public AssetFileDescriptor OpenFd(string name)
        {
            string path = Path.Combine(AppContext.BaseDirectory, "Assets", name);
            if (!File.Exists(path))
                throw new FileNotFoundException(name, path);
            return new AssetFileDescriptor { FileDescriptor = new Java.IO.FileDescriptor(path), StartOffset = 0, Length = new FileInfo(path).Length };
        }
    }

    public class Resources
    {
        /// <summary>The device's display: a landscape phone, 1920x1080 pixels at density 2.</summary>
        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics { WidthPixels = 1920, HeightPixels = 1080, Density = 2f };
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenSize = 1024,
    }

    public enum ScreenOrientation
    {
        Landscape = 0,
    }

    public class PackageInfo
    {
        public string PackageName { get; init; }
        public string VersionName { get; init; }
    }

    public class PackageManager
    {
        public class NameNotFoundException : Exception
        {
            public NameNotFoundException(string name) : base(name) { }
        }

        /// <summary>The installed package's info, read from AndroidManifest.xml; only this app is installed.</summary>
        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            var root = AppFiles.Manifest.Root;
            if (packageName != root.Attribute("package")?.Value)
                throw new NameNotFoundException(packageName);
            return new PackageInfo { PackageName = packageName, VersionName = root.Attribute(AppFiles.AndroidNs + "versionName")?.Value };
        }
    }
}
