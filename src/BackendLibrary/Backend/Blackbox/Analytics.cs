/*
 * Records app events in memory as sessions of timestamped entries and forwards a few of them to
 * the Google Analytics wrapper. Every event method funnels into Add. Add reopens a session when
 * the current one has ended, appends an AnalyticsEntry built from the name and options, and writes
 * a debug log line. APPLICATION_CLOSED ends the current session after adding its entry to it, so
 * the next event of any kind starts a new AnalyticsSession, which is appended to Sessions. Only
 * BUTTON_PRESSED, SET_VALUE and SIDEBAR_ITEM_SELECTED also call the GoogleAnalytics object, and
 * SET_VALUE stores its value in Values instead of making an entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BackendLibrary;
using BackendLibrary.Backend.Blackbox;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.LogFolder;
using AnalyticsFolder;
using GoogleAnalyticsEvents = BackendLibrary.Backend.EngineFolder.AnalyticsFolder.GoogleAnalytics;

namespace BackendLibrary.Backend.Blackbox
{
    /// <summary>
    /// Аналитика приложения: события пишутся в текущую сессию (от открытия до закрытия приложения)
    /// и дублируются в Google Analytics.
    /// </summary>
    public class Analytics : IAnalytics
    {
        public GoogleAnalyticsEvents GoogleAnalytics { get; private set; }
        /// <summary>
        /// Set by the constructor, so it is never null here, and replaced by a fresh session once
        /// the current one has ended.
        /// </summary>
        public AnalyticsSession CurrentAnalyticsSession { get; private set; }
        /// <summary>
        /// Every session opened so far, in start order; ended sessions stay in the list.
        /// </summary>
        public List<AnalyticsSession> Sessions { get; private set; }
        /// <summary>
        /// Holds the last value set per key; a second SET_VALUE for the same key overwrites the
        /// first.
        /// </summary>
        public Dictionary<AnalyticsOption.AnalyticsValues, int> Values { get; private set; }

        public Analytics()
        {
            GoogleAnalytics = new GoogleAnalyticsEvents();
            Sessions = new List<AnalyticsSession>();
            Values = new Dictionary<AnalyticsOption.AnalyticsValues, int>();
            // Opening the session here lets Add call IsEnded on CurrentAnalyticsSession without a
            // null check.
            StartSession();
        }

        /// <summary>
        /// The new session becomes current first and is then added to the list under a lock on the
        /// list itself.
        /// </summary>
        private void StartSession()
        {
            CurrentAnalyticsSession = new AnalyticsSession();
            lock (Sessions)
                Sessions.Add(CurrentAnalyticsSession);
        }

        private void Add(string name, params AnalyticsOption[] options)
        {
            // An event that arrives after APPLICATION_CLOSED lands in a new session rather than in
            // the ended one.
            if (CurrentAnalyticsSession.IsEnded())
                StartSession();
            CurrentAnalyticsSession.AddEntry(new AnalyticsEntry(name, options));
            // Example: CALL_PHONE_CLICKED(5) logs "Analytics: CALL_PHONE_CLICKED card_id=5,
            // phone_id=0"; with no options, only the name follows the prefix.
            LpLogger.LOG_D("Analytics: " + name + (options.Length > 0 ? " " + string.Join(", ", options.Select(o => o.ToString())) : ""));
        }

        public void APPLICATION_OPENED()
        {
            if (CurrentAnalyticsSession.IsEnded())
                StartSession();
            Add("APPLICATION_OPENED");
        }

        public void APPLICATION_CLOSED()
        {
            // The closing entry is added before the session ends, so it belongs to the session it
            // closes; in the reverse order Add would open a new session for it.
            Add("APPLICATION_CLOSED");
            CurrentAnalyticsSession.EndSession();
        }

        public void APPLICATION_PAUSED() { Add("APPLICATION_PAUSED"); }

        public void APPLICATION_RESUMED() { Add("APPLICATION_RESUMED"); }

        public void CARD_OPENED(AbstractCard card) { Add("CARD_OPENED", CardOption(card)); }

        public void OFFER_SHARE_BUTTON_PRESSED(AbstractCard card) { Add("OFFER_SHARE_BUTTON_PRESSED", CardOption(card)); }

        public void CARD_OFFER_DETAILS_OPENED(AbstractCard card) { Add("CARD_OFFER_DETAILS_OPENED", CardOption(card)); }

        public void CARD_OFFER_DETAILS_CLOSED(AbstractCard card) { Add("CARD_OFFER_DETAILS_CLOSED", CardOption(card)); }

        public void CARD_VALIDATED(AbstractCard card) { Add("CARD_VALIDATED", CardOption(card)); }

        public void CALL_PHONE_CLICKED(int cardId, int phoneId)
        {
            Add("CALL_PHONE_CLICKED", new AnalyticsOption(AnalyticsOption.CardId, cardId), new AnalyticsOption("phone_id", phoneId));
        }

        /// <summary>
        /// The overload without a phone records phone_id as 0.
        /// </summary>
        public void CALL_PHONE_CLICKED(int cardId) { CALL_PHONE_CLICKED(cardId, 0); }

        /// <summary>
        /// The overload without a url records url_id as 0.
        /// </summary>
        public void OPEN_URL_CLICKED(int cardId) { OPEN_URL_CLICKED(cardId, 0); }

        public void OPEN_URL_CLICKED(int cardId, int urlId)
        {
            Add("OPEN_URL_CLICKED", new AnalyticsOption(AnalyticsOption.CardId, cardId), new AnalyticsOption("url_id", urlId));
        }

        public void BUTTON_PRESSED(ApplicationScreenType screen, string i18NIdentifier, params AnalyticsOption[] options)
        {
            // The screen and button options come first, followed by the caller's options in their
            // given order.
            Add("BUTTON_PRESSED", new[] { new AnalyticsOption("screen", screen), new AnalyticsOption("button", i18NIdentifier) }.Concat(options).ToArray());
            GoogleAnalytics.BUTTON_PRESSED(screen, i18NIdentifier);
        }

        public void HINT_OPENED(HintType hint) { Add("HINT_OPENED", new AnalyticsOption("hint", hint)); }

        public void HINT_CLOSED(HintType hint) { Add("HINT_CLOSED", new AnalyticsOption("hint", hint)); }

        /// <summary>
        /// The caller's key becomes the entry name unchanged, next to the fixed names used above.
        /// </summary>
        public void CUSTOM_EVENT(string eventKey, params AnalyticsOption[] options) { Add(eventKey, options); }

        public void SET_VALUE(AnalyticsOption.AnalyticsValues type, int value)
        {
            // Only the dictionary write is locked; the forward to Google Analytics below runs
            // outside the lock and sends the value as decimal text.
            lock (Values)
                Values[type] = value;
            GoogleAnalytics.SET_VALUE(type, value.ToString());
        }

        public void SIDEBAR_ITEM_SELECTED(string item)
        {
            Add("SIDEBAR_ITEM_SELECTED", new AnalyticsOption("item", item));
            // Also forwarded with "SIDEBAR" as the key and the item as the label.
            GoogleAnalytics.SendEvent("SIDEBAR", "ITEM_SELECTED", item);
        }

        private static AnalyticsOption CardOption(AbstractCard card)
        {
            // A null card is recorded with card id 0.
            return new AnalyticsOption(AnalyticsOption.CardId, card?.Id ?? 0);
        }
    }
}

namespace AnalyticsFolder
{
    /// <summary>Сессия аналитики: события от открытия до закрытия приложения</summary>
    public class AnalyticsSession
    {
        /// <summary>
        /// Only EndSession sets this, and nothing in the class clears it, so an ended session stays
        /// ended.
        /// </summary>
        private bool _isEnded;

        public long StartTimestamp { get; private set; }
        /// <summary>
        /// Stays 0 until EndSession runs; a second EndSession call overwrites it with the later
        /// time.
        /// </summary>
        public long EndTimestamp { get; private set; }
        public List<AnalyticsEntry> Entries { get; private set; }

        public AnalyticsSession()
        {
            StartTimestamp = LpDateTime.DateTimeTotalMillis(LpDateTime.UtcNow);
            Entries = new List<AnalyticsEntry>();
        }

        /// <summary>
        /// The lock keeps adds from several threads from corrupting the list; readers of Entries
        /// get the list without that lock.
        /// </summary>
        public void AddEntry(AnalyticsEntry entry)
        {
            lock (Entries)
                Entries.Add(entry);
        }

        public void EndSession()
        {
            _isEnded = true;
            EndTimestamp = LpDateTime.DateTimeTotalMillis(LpDateTime.UtcNow);
        }

        public bool IsEnded()
        {
            return _isEnded;
        }
    }

    public class AnalyticsEntry
    {
        public string Name { get; private set; }
        public long Timestamp { get; private set; }
        public AnalyticsOption[] Options { get; private set; }

        public AnalyticsEntry(string name, params AnalyticsOption[] options)
        {
            Name = name;
            // A null options array becomes an empty one, so Options is never null for readers.
            Options = options ?? new AnalyticsOption[0];
            Timestamp = LpDateTime.DateTimeTotalMillis(LpDateTime.UtcNow);
        }
    }

    /// <summary>Переход пользователя на экран</summary>
    public class NavigationEntry : AnalyticsEntry
    {
        /// <summary>
        /// Always named "NAVIGATED", with the screen and the object id as its two options.
        /// </summary>
        public NavigationEntry(string screen, int objectId) : base("NAVIGATED", new AnalyticsOption("screen", screen), new AnalyticsOption("object_id", objectId))
        {
        }
    }
}
