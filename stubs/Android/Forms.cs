// Stand-in for Xamarin.Forms.Forms of Xamarin.Forms.Platform.Android. Init installs a headless
// Xamarin.Forms platform: the platform services (main thread, timers, named sizes, streams, the
// application's store) and the system resources, so that applications, pages built from XAML and
// bindings work without a screen.
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new HeadlessPlatformServices();
            Device.Info = new HeadlessDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, HeadlessResourcesProvider>();
        }
    }

    /// <summary>
    /// A phone screen of 1080 x 1920 pixels at three pixels a unit.
    /// </summary>
    class HeadlessDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }

    /// <summary>
    /// The system offers no styles of its own.
    /// </summary>
    class HeadlessResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
