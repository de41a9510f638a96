// Stand-in for Mono.Android's Android.Runtime.ResourceIdManager. On a device it renumbers the
// resource ids of referenced libraries; the headless build has only the app's own ids, so there
// is nothing to renumber.
namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
