/*
 * Sends a page name to the IGAService that DependencyService returns.
 */
using Xamarin.Forms;

namespace ixranor
{
    public static class GASConnect
    {
        public static void Track_App_Page(string PageNameToTrack)
        {
            DependencyService.Get<IGAService>().Track_App_Page(PageNameToTrack);
        }
    }
}
