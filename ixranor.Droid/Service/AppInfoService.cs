/*
 * Reads the app's package name and version name from the package manager, using the Forms
 * context's own package as the lookup key.
 */
using ixranor.Interface;
using Xamarin.Forms;
using Android.App;
using Android.Content;
using Android.Content.PM;

namespace ixranor.Droid.Service
{
    public class AppInfoService : IAppInfoService
    {
        public string GetAppName()
        {
            Context context = global::Xamarin.Forms.Forms.Context;
            // This returns the package identifier, not the app's display label.
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).PackageName;
        }

        public string GetAppVersion()
        {
            Context context = global::Xamarin.Forms.Forms.Context;
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
        }
    }
}
