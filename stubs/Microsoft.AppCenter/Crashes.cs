// Stand-in for Microsoft.AppCenter.Crashes.Crashes (package Microsoft.AppCenter.Crashes):
// the errors are kept in memory instead of being sent.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
        static readonly List<(Exception Exception, IDictionary<string, string> Properties)> _errors = new List<(Exception, IDictionary<string, string>)>();

        public static IReadOnlyList<(Exception Exception, IDictionary<string, string> Properties)> TrackedErrors
        {
            get { lock (_errors) return _errors.ToArray(); }
        }

        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            lock (_errors) _errors.Add((exception, properties));
        }

        public static void Clear()
        {
            lock (_errors) _errors.Clear();
        }
    }
}
