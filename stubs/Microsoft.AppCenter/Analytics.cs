// Stand-in for Microsoft.AppCenter.Analytics.Analytics (package Microsoft.AppCenter.Analytics):
// the events are kept in memory instead of being sent.
using System.Collections.Generic;

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics
    {
        static readonly List<(string Name, IDictionary<string, string> Properties)> _events = new List<(string, IDictionary<string, string>)>();

        public static IReadOnlyList<(string Name, IDictionary<string, string> Properties)> TrackedEvents
        {
            get { lock (_events) return _events.ToArray(); }
        }

        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            lock (_events) _events.Add((name, properties));
        }

        public static void Clear()
        {
            lock (_events) _events.Clear();
        }
    }
}
