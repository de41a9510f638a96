// Stand-in for Xamarin.Forms.Platform.Android's FormsAppCompatActivity: the activity that shows a
// Xamarin.Forms application. LoadApplication sets the application; the activity's start sends the
// application's start, its first resume puts the application's page on the screen (as the page's
// views attach to the window only then), a pause sends its sleep and the resume after a pause its
// resume.
using Android.App;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        Xamarin.Forms.Application _application;
        bool _started, _shown, _paused;

        protected void LoadApplication(Xamarin.Forms.Application application)
        {
            _application = application;
            Xamarin.Forms.Application.Current = application;
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (!_started)
            {
                _started = true;
                _application?.SendStart();
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (!_shown && _application != null)
            {
                _shown = true;
                HeadlessScreen.Show(_application);
            }
            if (_paused)
            {
                _paused = false;
                _application?.SendResume();
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            _paused = true;
            _application?.SendSleep();
        }
    }
}
