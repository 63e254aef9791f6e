// Stand-in for the Google Analytics binding (Android.Gms.Analytics): analytics is not rebuilt; hits are built as asked but not sent.
using System.Collections.Generic;
using Android.Content;

namespace Android.Gms.Analytics
{
    public class GoogleAnalytics : Java.Lang.Object
    {
        static readonly GoogleAnalytics instance = new GoogleAnalytics();
        public static GoogleAnalytics GetInstance(Context context) => instance;
        public Tracker NewTracker(string trackingId) => new Tracker(trackingId);
    }

    public class Tracker : Java.Lang.Object
    {
        internal Tracker(string trackingId) { TrackingId = trackingId; }
        public string TrackingId { get; }
        public string ScreenName { get; private set; }
        public void SetScreenName(string screenName) => ScreenName = screenName;
        /// <summary>
        /// Drops the hit; the real Tracker queues it and dispatches it to Google Analytics.
        /// </summary>
        public void Send(IDictionary<string, string> hit) { }
    }

    public static class HitBuilders
    {
        public class EventBuilder : Java.Lang.Object
        {
            readonly Dictionary<string, string> hit = new Dictionary<string, string> { ["&t"] = "event" };
            public EventBuilder SetCategory(string category) { hit["&ec"] = category; return this; }
            public EventBuilder SetAction(string action) { hit["&ea"] = action; return this; }
            public EventBuilder SetLabel(string label) { hit["&el"] = label; return this; }
            public EventBuilder SetValue(long value) { hit["&ev"] = value.ToString(); return this; }
            public EventBuilder SetCustomDimension(int index, string dimension) { hit["&cd" + index] = dimension; return this; }
            public IDictionary<string, string> Build() => new Dictionary<string, string>(hit);
        }

        public class ScreenViewBuilder : Java.Lang.Object
        {
            readonly Dictionary<string, string> hit = new Dictionary<string, string> { ["&t"] = "screenview" };
            public ScreenViewBuilder SetCustomDimension(int index, string dimension) { hit["&cd" + index] = dimension; return this; }
            public IDictionary<string, string> Build() => new Dictionary<string, string>(hit);
        }
    }
}
