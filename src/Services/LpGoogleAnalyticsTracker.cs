/*
 * A process-wide singleton that sends Google Analytics events and screen views. Each tracking
 * account gets one cached tracker and its own set of custom dimensions. SetValue stores a
 * dimension for an account, and every later event or screen hit to that account carries all stored
 * dimensions. The plain methods use GoogleAnalyticas.TrackingId; the ForPartnerId variants use the
 * account they are given.
 */
using System;
using System.Collections.Generic;
using Android.Gms.Analytics;
using BackendLibrary.Backend.BlackboxFolder;
using BackendLibrary.LogFolder;
using TorriDor.Droid.Managers;

namespace com.syvetor.partner.lorsatra.Services
{
    /// <summary>Отправка событий и экранов в Google Analytics (трекер приложения или трекер партнёра)</summary>
    public class LpGoogleAnalyticsTracker : ILpGoogleAnalyticsTracker
    {
        /// <summary>
        /// Lazy builds the single instance on first access and, by default, does so thread-safely.
        /// </summary>
        private static readonly Lazy<LpGoogleAnalyticsTracker> _instance = new Lazy<LpGoogleAnalyticsTracker>(() => new LpGoogleAnalyticsTracker());
        public static LpGoogleAnalyticsTracker Instance => _instance.Value;

        private readonly Dictionary<string, Tracker> _trackers = new Dictionary<string, Tracker>();
        private readonly Dictionary<string, Dictionary<int, string>> _values = new Dictionary<string, Dictionary<int, string>>();

        private LpGoogleAnalyticsTracker()
        {
        }

        private Tracker GetTracker(string trackingAccount)
        {
            // A null or blank account gives no tracker, so the hit is dropped.
            if (string.IsNullOrWhiteSpace(trackingAccount))
                return null;
            lock (_trackers)
            {
                Tracker tracker;
                // Created once per account under the lock, so concurrent first calls share one
                // tracker.
                if (!_trackers.TryGetValue(trackingAccount, out tracker))
                {
                    tracker = GoogleAnalytics.GetInstance(Android.App.Application.Context).NewTracker(trackingAccount);
                    _trackers[trackingAccount] = tracker;
                }
                return tracker;
            }
        }

        private Dictionary<int, string> GetValues(string trackingAccount)
        {
            lock (_values)
            {
                Dictionary<int, string> values;
                // A null account is stored under the empty key, so dimensions set for null and for
                // "" share one dictionary.
                if (!_values.TryGetValue(trackingAccount ?? "", out values))
                {
                    values = new Dictionary<int, string>();
                    _values[trackingAccount ?? ""] = values;
                }
                return values;
            }
        }

        public void SendEvent(string key, string value, string label = "", int param = 0)
        {
            SendEventForPartnerId(key, value, GoogleAnalyticas.TrackingId, label, param);
        }

        public void SendEventForPartnerId(string key, string value, string trackingAccount, string label = "", int param = 0)
        {
            var tracker = GetTracker(trackingAccount);
            if (tracker == null)
            {
                LpLogger.LOG_D("GA event is not sent (no tracking id): " + key + " " + value);
                return;
            }
            // A null label is sent as empty text, and param becomes the event value.
            var builder = new HitBuilders.EventBuilder().SetCategory(key).SetAction(value).SetLabel(label ?? "").SetValue(param);
            // For example, after SetValue(1, "gold") every event to that account carries dimension
            // 1 set to "gold" until it is set again.
            foreach (var pair in GetValues(trackingAccount))
                builder.SetCustomDimension(pair.Key, pair.Value);
            tracker.Send(builder.Build());
        }

        public void SetValue(int type, string value)
        {
            SetValueForPartnerId(type, value, GoogleAnalyticas.TrackingId);
        }

        public void SetValueForPartnerId(int type, string value, string trackingAccount)
        {
            var values = GetValues(trackingAccount);
            lock (values)
                values[type] = value;
        }

        public void TrackPage(string screen)
        {
            TrackPageForPartnerId(screen, GoogleAnalyticas.TrackingId);
        }

        public void TrackPageForPartnerId(string screen, string trackingAccount)
        {
            var tracker = GetTracker(trackingAccount);
            if (tracker == null)
                return;
            // The screen name is set on the tracker itself, so it stays in place for hits sent
            // through that tracker afterwards.
            tracker.SetScreenName(screen);
            var builder = new HitBuilders.ScreenViewBuilder();
            foreach (var pair in GetValues(trackingAccount))
                builder.SetCustomDimension(pair.Key, pair.Value);
            tracker.Send(builder.Build());
        }
    }
}
