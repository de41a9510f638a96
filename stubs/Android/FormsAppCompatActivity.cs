// Stand-in for Xamarin.Forms.Platform.Android's FormsAppCompatActivity: the activity that shows a
// Xamarin.Forms application. LoadApplication puts the application's page on the screen; the
// activity's start sends the application's start, a pause its sleep and the resume after a pause
// its resume.
using Android.App;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        Xamarin.Forms.Application _application;
        bool _started, _paused;

        protected void LoadApplication(Xamarin.Forms.Application application)
        {
            _application = application;
            Xamarin.Forms.Application.Current = application;
            HeadlessScreen.Show(application);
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
