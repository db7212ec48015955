// Stand-in for the Android device's APIs (Android.App), used because no Android SDK or device is
// available here. The system's part (starting, pausing and resuming activities) is played by
// Context.StartActivity and the public Pause()/Resume().
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class Application : Context
    {
        /// <summary>The one context of the running app.</summary>
        public static Context Context { get; } = new Application();
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public string RoundIcon { get; set; }
        public string Theme { get; set; }
        public bool NoHistory { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    public class Activity : Context
    {
        static readonly List<Activity> started = new List<Activity>();
        readonly List<View> _views = new List<View>();

        /// <summary>Every activity started so far, in start order.</summary>
        public static IReadOnlyList<Activity> Started => started;

        public bool IsFinishing { get; private set; }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnPause() { }
        protected virtual void OnResume() { }

        /// <summary>The system pauses the activity (e.g. the user leaves the app).</summary>
        public void Pause() => OnPause();

        /// <summary>The system resumes the activity.</summary>
        public void Resume() => OnResume();

        internal static void Launch(Context caller, Type type)
        {
            var activity = (Activity)Activator.CreateInstance(type);
            started.Add(activity);
            Console.WriteLine($"[activity] start {type.Name}");
            activity.OnCreate(null);
            activity.OnResume();
            // A NoHistory activity is dropped once another activity has replaced it.
            if (caller is Activity from && from.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                from.Finish();
        }

        void Finish()
        {
            if (IsFinishing)
                return;
            IsFinishing = true;
            Console.WriteLine($"[activity] finish {GetType().Name}");
        }

        /// <summary>Finishes this activity and every not yet finished activity started before it.</summary>
        public void FinishAffinity()
        {
            int index = started.IndexOf(this);
            Finish();
            for (int i = index - 1; i >= 0; i--)
                started[i].Finish();
        }

        /// <summary>
        /// Inflates Resources/layout/&lt;name&gt;.xml, creating one view per element naming a known
        /// view class (VideoView), each keeping its android:id.
        /// </summary>
        public void SetContentView(int layoutResId)
        {
            string name = AppFiles.ResourceName(this, "Layout", layoutResId)
                ?? throw new ArgumentException($"No layout resource with id {layoutResId}");
            var layout = XDocument.Load(AppFiles.ResourceFile("layout", name));
            _views.Clear();
            foreach (var element in layout.Descendants())
            {
                string tag = element.Name.LocalName.Split('.').Last();
                if (tag != nameof(VideoView))
                    continue;
                string id = element.Attribute(AppFiles.AndroidNs + "id")?.Value;
                _views.Add(new VideoView(this) { IdName = id?.Substring(id.IndexOf('/') + 1) });
            }
        }

        /// <summary>The view of the content whose android:id is the Id resource <paramref name="id"/>, or null.</summary>
        public T FindViewById<T>(int id) where T : View
        {
            string name = AppFiles.ResourceName(this, "Id", id);
            var view = name == null ? null : _views.FirstOrDefault(v => string.Equals(v.IdName, name, StringComparison.OrdinalIgnoreCase));
            return (T)view;
        }
    }
}
