/*
 * Launches first under the splash theme, then immediately starts MainActivity and finishes itself.
 */
using Android.App;
using Android.Content;
using Android.OS;
using ScreenOrientation = Android.Content.PM.ScreenOrientation;

namespace PrileBex.Droid
{
    /// <summary>
    /// NoHistory keeps the splash out of the back stack.
    /// </summary>
    [Activity(Theme = "@style/SplashTheme", MainLauncher = true, NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class SplashActivity: Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var mainActivityIntent = new Intent(Application.Context, typeof(MainActivity));
            // Extras are copied only when the launch intent has them, so data passed to the launch
            // reaches MainActivity.
            if (Intent.Extras != null)
            {
                mainActivityIntent.PutExtras(Intent.Extras);
            }
            // SingleTop reuses MainActivity when it already sits on top instead of stacking a
            // second copy.
            mainActivityIntent.SetFlags(ActivityFlags.SingleTop);
            StartActivity(mainActivityIntent);

            Finish();
        }

        protected override void OnResume()
        {
            base.OnResume();
        }
    }
}
