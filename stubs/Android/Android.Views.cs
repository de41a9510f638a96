// Stand-in for Mono.Android's Android.Views: an activity's Window (with the colour of the system
// navigation bar), its views and the haptic feedback constants. The headless phone has no
// vibrator: a view accepts a haptic request and reports it as performed.
namespace Android.Views
{
    public enum FeedbackConstants
    {
        ContextClick = 6
    }

    public class View
    {
        public View RootView => this;

        public bool PerformHapticFeedback(FeedbackConstants feedbackConstant) => true;
    }

    public class Window
    {
        public View DecorView { get; } = new View();

        public Android.Graphics.Color NavigationBarColor { get; private set; }

        public void SetNavigationBarColor(Android.Graphics.Color color) => NavigationBarColor = color;
    }
}
