/*
 * Closes the app by finishing the Forms activity and the activities below it that share its
 * affinity.
 */
using Android.App;
using Xamarin.Forms;

namespace ixranor.Droid
{
    public class CloseApplication : ICloseApplication
    {
        public void closeApplication()
        {
            var activity = (Activity)Forms.Context;
            activity.FinishAffinity();
        }
    }
}
