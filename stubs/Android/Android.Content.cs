// Stand-in for Mono.Android's Android.Content (Context, Intent, ActivityFlags) and
// Android.Content.PM (ScreenOrientation).
using System;
using Android.App;
using Android.OS;

namespace Android.Content
{
    public class Context
    {
        public void StartActivity(Intent intent) => ActivityStack.Start(intent);
    }

    [Flags]
    public enum ActivityFlags
    {
        SingleTop = 0x20000000
    }

    public class Intent
    {
        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        /// <summary>
        /// The activity type to start.
        /// </summary>
        public Type Component { get; }

        public ActivityFlags Flags { get; private set; }

        /// <summary>
        /// Null until extras are put.
        /// </summary>
        public Bundle Extras { get; private set; }

        public Intent PutExtras(Bundle extras)
        {
            Extras ??= new Bundle();
            Extras.PutAll(extras);
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Portrait = 1
    }
}
