/*
 * Keeps subscription state in three places: a shared flag in Core.Constants, the injected local
 * settings, and SecureStorage, where the active flag, expiry and last-check time are stored as
 * strings. UpdateSubscription writes all of them and stamps the check time, while
 * CheckSubscription restores the flags from storage on later runs. Times use the round-trip "O"
 * format in UTC. Each method reports failures through AsyncErrorHandler and rethrows.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace PrileBex.Ui
{
    public static class SubscriptionManager
    {
        public static async Task UpdateSubscription(bool active, DateTime expires, ILocalSettings localSettings)
        {
            try
            {
                // The ForceRefreshWeather preference is set first, so it stays set even if a later
                // storage write throws.
                Preferences.Set("ForceRefreshWeather", true);

                Core.Constants.IsSubscriptionActive = active;
                localSettings.IsSubscribed = active;

                await SecureStorage.SetAsync("SubscriptionActive", active.ToString());
                await SecureStorage.SetAsync("SubscriptionExpires", expires.ToString("O"));
                await SetSubscriptionLastChecked();
            }
            catch (Exception ex)
            {
                AsyncErrorHandler.HandleException(ex);
                throw;
            }
        }

        public static async Task CheckSubscription(ILocalSettings localSettings)
        {
            try
            {
                try
                {
                    var active = await SecureStorage.GetAsync("SubscriptionActive");
                    // A missing key (null) or unparsable text makes bool.Parse throw, and the
                    // inner catch then treats the subscription as inactive; only the fallback
                    // assignments can reach the outer handler.
                    Core.Constants.IsSubscriptionActive = bool.Parse(active);
                    localSettings.IsSubscribed = Core.Constants.IsSubscriptionActive;
                }
                catch
                {
                    Core.Constants.IsSubscriptionActive = false;
                    localSettings.IsSubscribed = false;
                }
            }
            catch (Exception ex)
            {
                AsyncErrorHandler.HandleException(ex);
                throw;
            }
        }

        public static async Task<string> GetSubscriptionLastChecked()
        {
            try
            {
                var lastChecked = await SecureStorage.GetAsync("SubscriptionLastChecked");
                // With no stored value, the current UTC time is saved and returned, so the first
                // read counts as a check just made.
                if (lastChecked == null)
                {
                    lastChecked = DateTime.UtcNow.ToString("O");
                    await SecureStorage.SetAsync("SubscriptionLastChecked", lastChecked);
                }

                return lastChecked;
            }
            catch (Exception ex)
            {
                AsyncErrorHandler.HandleException(ex);
                throw;
            }
        }

        public static async Task SetSubscriptionLastChecked()
        {
            try
            {
                var lastChecked = DateTime.UtcNow.ToString("O");
                await SecureStorage.SetAsync("SubscriptionLastChecked", lastChecked);
            }
            catch (Exception ex)
            {
                AsyncErrorHandler.HandleException(ex);
                throw;
            }
        }
    }
}
