using System;
using FreshMvvm;

namespace PrileBex.Core
{
    /// <summary>
    /// Cross platform Push Notifications implemenations
    /// </summary>
    public class CrossPushNotification
    {
        /// <summary>
        /// PublicationOnly does not cache a thrown exception, so a failed resolve is retried on the
        /// next read. Racing threads may each resolve, but only one result is kept.
        /// </summary>
        static readonly Lazy<IPushNotification> Implementation = new Lazy<IPushNotification>(CreatePushNotification, System.Threading.LazyThreadSafetyMode.PublicationOnly);

        /// <summary>
        /// Current plugin implementation to use
        /// </summary>
        public static IPushNotification Current
        {
            get
            {
                IPushNotification ret = Implementation.Value;
                if (ret == null)
                {
                    // A null resolve is kept as the value, so every later read throws as well.
                    throw NotImplementedInReferenceAssembly();
                }
                return ret;
            }
        }

        static IPushNotification CreatePushNotification()
        {
            // Runs on the first read of Current, so IPushNotification must be registered in
            // FreshIOC by then.
            return FreshIOC.Container.Resolve<IPushNotification>();
        }
        
        static Exception NotImplementedInReferenceAssembly()
        {
            return new NotImplementedException("This functionality is not implemented in the portable version of this assembly.  You should reference the NuGet package from your main application project in order to reference the platform-specific implementation.");
        }
    }
}
