// Stand-in for Mono.Android's Android.App: Activity with its lifecycle, Application.Context and
// ActivityAttribute. ActivityStack stands in for the system's task: it starts the activity an
// intent names and runs its lifecycle, the way the phone does.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    public class Application : Context
    {
        /// <summary>
        /// The application's context, the same object for the whole process.
        /// </summary>
        public static Context Context { get; } = new Application();
    }

    public class Activity : Context
    {
        bool _creating, _started, _resumed;

        public Intent Intent { get; set; }

        public Window Window { get; } = new Window();

        internal bool IsFinishing { get; private set; }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        /// <summary>
        /// Called from OnCreate, the activity is destroyed as soon as OnCreate returns; otherwise
        /// it is paused, stopped and destroyed at once, and the activity below it comes back.
        /// </summary>
        public virtual void Finish()
        {
            if (IsFinishing)
            {
                return;
            }
            IsFinishing = true;
            var wasTop = ActivityStack.Top == this;
            ActivityStack.Remove(this);
            if (!_creating)
            {
                PerformStop();
                if (wasTop)
                {
                    ActivityStack.Top?.PerformStart();
                }
            }
        }

        internal void PerformCreate(Bundle savedInstanceState)
        {
            _creating = true;
            try
            {
                OnCreate(savedInstanceState);
            }
            finally
            {
                _creating = false;
            }
        }

        internal void PerformStart()
        {
            if (!_started)
            {
                _started = true;
                OnStart();
            }
            if (!_resumed)
            {
                _resumed = true;
                OnResume();
            }
        }

        internal void PerformPause()
        {
            if (_resumed)
            {
                _resumed = false;
                OnPause();
            }
        }

        internal void PerformStop()
        {
            PerformPause();
            _started = false;
        }
    }

    /// <summary>
    /// The activities started and not yet finished, the one on top being shown.
    /// </summary>
    public static class ActivityStack
    {
        static readonly List<Activity> _activities = new List<Activity>();

        public static Activity Top => _activities.Count == 0 ? null : _activities[_activities.Count - 1];

        /// <summary>
        /// Creates the activity the intent names and brings it to the top, or, with SingleTop and
        /// that activity already on top, keeps that one instead.
        /// </summary>
        public static void Start(Intent intent)
        {
            var top = Top;
            if (top != null && top.GetType() == intent.Component && intent.Flags.HasFlag(ActivityFlags.SingleTop))
            {
                return;
            }

            var activity = (Activity)Activator.CreateInstance(intent.Component ?? throw new ArgumentException("The intent names no activity."));
            activity.Intent = intent;
            _activities.Add(activity);
            activity.PerformCreate(null);
            if (activity.IsFinishing)
            {
                return;
            }
            top?.PerformPause();
            activity.PerformStart();
            top?.PerformStop();
        }

        /// <summary>
        /// Finishes every activity, top first, as when the task is closed.
        /// </summary>
        public static void FinishAll()
        {
            while (Top != null)
            {
                Top.Finish();
            }
        }

        internal static void Remove(Activity activity) => _activities.Remove(activity);
    }
}
