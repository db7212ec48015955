/*
 * Platform services for reading the app version and forcing landscape.
 */
namespace ixranor.Interface
{
    public interface IAppInfoService
    {
        string GetAppVersion();
    }

    public interface iDeviceOrientation
    {
        void setDeviceOrientationLandscape();
    }
}
