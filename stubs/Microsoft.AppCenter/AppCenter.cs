// Stand-in for Microsoft.AppCenter.AppCenter (package Microsoft.AppCenter): starting the telemetry
// services. Nothing is sent anywhere; what is started is kept in memory.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        static readonly List<Type> _startedServices = new List<Type>();

        public static bool Configured { get; private set; }

        public static string AppSecret { get; private set; }

        public static IReadOnlyList<Type> StartedServices
        {
            get { lock (_startedServices) return _startedServices.ToArray(); }
        }

        public static void Start(string appSecret, params Type[] services)
        {
            lock (_startedServices)
            {
                AppSecret = appSecret;
                Configured = true;
                foreach (var service in services ?? Array.Empty<Type>())
                {
                    if (!_startedServices.Contains(service))
                        _startedServices.Add(service);
                }
            }
        }
    }
}
