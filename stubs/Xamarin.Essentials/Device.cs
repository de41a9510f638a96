// Stand-in for Xamarin.Essentials.DeviceInfo and DeviceDisplay: a physical phone-sized device.
namespace Xamarin.Essentials
{
    public enum DeviceType
    {
        Unknown,
        Physical,
        Virtual
    }

    public static class DeviceInfo
    {
        public static DeviceType DeviceType => DeviceType.Physical;
    }

    public readonly struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density)
        {
            Width = width;
            Height = height;
            Density = density;
        }

        public double Width { get; }

        public double Height { get; }

        public double Density { get; }
    }

    public static class DeviceDisplay
    {
        // 1080 x 2340 pixels at density 3: 360 device-independent units wide.
        public static DisplayInfo MainDisplayInfo => new DisplayInfo(1080, 2340, 3);
    }
}
