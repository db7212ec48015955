/*
 * Reports each page name passed in as a screen view to Google Analytics, through the plugin's
 * shared current tracker.
 */
using Plugin.GoogleAnalytics;
using Plugin.GoogleAnalytics.Abstractions;

namespace ixranor.Droid
{
    public class GAService : IGAService
    {
        public void Initialize()
        {
        }

        public void Track_App_Event(string GAEventCategory, string EventToTrack)
        {
        }

        public void Track_App_Page(string PageNameToTrack)
        {
            GoogleAnalytics.Current.Tracker.SendView(PageNameToTrack);

        }
    }
}
