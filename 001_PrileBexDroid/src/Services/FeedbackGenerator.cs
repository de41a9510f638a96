/*
 * Maps each haptic request from the shared feedback interface onto the root view of the activity
 * passed in at construction. Every method, Error through Warning, triggers the same ContextClick
 * constant, so the kinds are not told apart on this platform.
 */
using Android.App;
using Android.Views;
using PrileBex.Core.Services;

namespace PrileBex.Droid.Services
{
    public class FeedbackGenerator : IFeedbackGenerator
    {
        /// <summary>
        /// Read on every call to reach the root view, so the activity must still have a window when
        /// any method runs.
        /// </summary>
        Activity _activity;

        public FeedbackGenerator(Activity activity)
        {
            _activity = activity;
        }

        public void Error()
        {
            // The boolean PerformHapticFeedback returns is discarded, so callers never learn
            // whether feedback actually played.
            _activity.Window.DecorView.RootView.PerformHapticFeedback(FeedbackConstants.ContextClick);
        }

        public void HeavyImpact()
        {
            _activity.Window.DecorView.RootView.PerformHapticFeedback(FeedbackConstants.ContextClick);
        }

        public void LightImpact()
        {
            _activity.Window.DecorView.RootView.PerformHapticFeedback(FeedbackConstants.ContextClick);
        }

        public void MediumImpact()
        {
            _activity.Window.DecorView.RootView.PerformHapticFeedback(FeedbackConstants.ContextClick);
        }

        public void SelectionChanged()
        {
            _activity.Window.DecorView.RootView.PerformHapticFeedback(FeedbackConstants.ContextClick);
        }

        public void Success()
        {
            _activity.Window.DecorView.RootView.PerformHapticFeedback(FeedbackConstants.ContextClick);
        }

        public void Warning()
        {
            _activity.Window.DecorView.RootView.PerformHapticFeedback(FeedbackConstants.ContextClick);
        }
    }
}
