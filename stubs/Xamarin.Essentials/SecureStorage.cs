// Stand-in for Xamarin.Essentials.SecureStorage: values kept in securestorage.json in the app's
// data folder (there is no key store here). A missing key reads null.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        static readonly SettingsFile _store = new SettingsFile("securestorage.json");

        public static Task<string> GetAsync(string key) => Task.FromResult(_store.Get(key));

        public static Task SetAsync(string key, string value)
        {
            _store.Set(key, value);
            return Task.CompletedTask;
        }
    }
}
